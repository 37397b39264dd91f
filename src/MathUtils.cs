/*
 * Evaluates a * (x + z)^pow + b * x + c in int or float form. The int version casts the float
 * result, truncating toward zero, so for example 2.7 becomes 2.
 */
using UnityEngine;

public class MathUtils
{
 #region Quad 
 public static int QuadFunc(int a, int b, int c, int x, int z, int pow)
 {
  return (int)(a * Mathf.Pow(x + z, pow) + b * x + c);
 }

 public static float QuadFunc(float a, float b, float c, float x, float z, int pow)
 {
  return a * Mathf.Pow(x + z, pow) + b * x + c;
 }
 #endregion
}
