/*
 * Choice of text layout for JSON output: compact or indented.
 */
using UnityEngine;

namespace SimpleJSON
{
	public enum JSONTextMode
	{
		Compact,
		Indent
	}
}
