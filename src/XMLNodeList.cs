/*
 * ArrayList of nodes used as a stack: Push appends and returns the new count, and Pop removes and
 * returns the last node.
 */
using System.Collections;

public class XMLNodeList : ArrayList
{
 public XMLNode Pop()
 {
  XMLNode node = (XMLNode) this[Count - 1];
  this.Remove(node);
  return node;
 }

 public int Push(XMLNode item)
 {
  this.Add (item);
  return this.Count;
 }
}
