/*
 * Walks '>'-separated paths over nested hashtables. A key whose value is a list makes the next
 * segment an integer index into that list, and the first value that is not a list is returned at
 * once. A path ending on a list returns the list, and one ending after an index returns that node.
 * The typed getters cast the result, yielding null on a mismatch.
 */
using System.Collections;

public class XMLNode : Hashtable
{
 public XMLNodeList GetNodeList(string path)
 {
  return GetObject(path) as XMLNodeList;
 }

 public XMLNode GetNode(string path)
 {
  return GetObject(path) as XMLNode;
 }

 public string GetValue(string path)
 {
  return GetObject(path) as string;
 }

 private object GetObject(string path)
 {
  string[] paths = path.Split( new char[]{'>'} );

  XMLNode prev = this;
  XMLNodeList nodeList= null;

  bool useNodeList = false;
  for(int i=0; i<paths.Length; i++)
  {
   if(useNodeList)
   {
    prev = (XMLNode) nodeList[ int.Parse(paths[i]) ];
    useNodeList = false;

    continue;
   }

   object current = prev[paths[i]];

   if(current is ArrayList)
   {
    nodeList = (XMLNodeList) current;
    useNodeList = true;

    continue;
   }

   return current;
  }

  if(useNodeList)
   return nodeList;

  return prev;
 }
}
