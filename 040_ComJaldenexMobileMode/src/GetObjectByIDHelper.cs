/*
 * Pairs a case-insensitive, compiled regular expression with a PartialMonikerHandler so a moniker
 * string can be consumed piece by piece. TryThisOne matches the pattern, gathers the first capture
 * of each group as arguments, cuts the matched length off the front and passes parent, remainder
 * and arguments to the handler. It returns null when there is no match.
 */
using System;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.MobileMode
{
	[ComVisible(false), Serializable()]
	public class GetObjectByIDHelper
	{
		private Regex m_Regex;
		internal PartialMonikerHandler m_Handler;

		internal GetObjectByIDHelper(string MonikerRegex, PartialMonikerHandler handler)
		{
			m_Regex = new Regex(MonikerRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
			m_Handler = handler;
		}

		internal object TryThisOne(object parent, string RemainingMoniker)
		{
			Match m = m_Regex.Match(RemainingMoniker);
			if (m.Success)
			{
				string[] args = new string[m.Groups.Count-1];
				for (int i = 0; i < args.Length; i++)
					args[i] = m.Groups[i + 1].Captures[0].Value;
				// Substring(m.Length) drops the first m.Length characters, and these are the
				// matched text only when the match begins at index 0.
				string newRemainingMoniker = RemainingMoniker.Substring(m.Length);
				return m_Handler(parent, newRemainingMoniker, args);
			}
			return null;
		}
	}
}
