using System;
using System.Text.RegularExpressions;
using System.Globalization;

public class RegexUtilities
{
 bool invalid = false;

 /// <summary>
 /// Null or empty input is rejected. The domain is converted to its ASCII form before the pattern
 /// check.
 /// </summary>
 public bool IsValidEmail(string strIn)
 {
  // Reset on each call, since DomainMapper sets this flag through the callback and the instance
  // may be reused.
  invalid = false;
  if (String.IsNullOrEmpty(strIn))
   return false;

  // Use IdnMapping class to convert Unicode domain names. 
  try
  {
   strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper, RegexOptions.None);
  }
  catch
  {
   return false;
  }

  // Return true if strIn is in valid e-mail format. 
  if (invalid)
   return false;

  try
  {
   // The match ignores case, so upper-case addresses pass.
   return Regex.IsMatch(strIn, @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
         RegexOptions.IgnoreCase);
  }
  catch
  {
   return false;
  }
 }

 private string DomainMapper(Match match)
 {
  // IdnMapping class with default property values.
  IdnMapping mapping = new IdnMapping();
   
  // Group 1 is the "@" and group 2 is the domain; the two are joined again on return.
  string domainName = match.Groups[2].Value;
  try
  {
   domainName = mapping.GetAscii(domainName);
  }
  catch (ArgumentException)
  {
   invalid = true;
  }      
  return match.Groups[1].Value + domainName;
 }
}
