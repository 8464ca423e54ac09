/*
 * Loads a text resource of key/value lines into a static table and serves lookups from it, with
 * "???" as the fallback. initI18nSupport sets the shared static reader and a fresh table, then
 * calls loadMessages, which pulls lines through readLine. loadMessages skips blank lines and lines
 * starting with # or !, and joins continued lines. It splits each key from its value and unescapes
 * both with convertString. getString loads resource "cf" on first use if no table exists yet.
 */
using System.Collections.Generic ;
using System.Runtime.CompilerServices ;
using System;
using System.IO ;
using UnityEngine ;
using System.Text ;
public class Localize : MonoBehaviour {
	
	public static Localize instance = new Localize();
	private static StringReader reader ;
	/// <summary>
	/// Whitespace also ends a key, so "a b" gives key "a" and value "b".
	/// </summary>
	private const string KEY_VALUE_SEPARATORS = "=: \t\r\n\f";
	/// <summary>
	/// At most one of these is stepped over after the whitespace that follows a key.
	/// </summary>
	private const string STRICT_KEY_VALUE_SEPARTORS = "=:";
	private const string WHITESPACE_CHARS = " \t\r\n\f";
	
	private const string DEFAULT_UNKNOWN_I18N_MESSAGE = "???";
	private static Dictionary < string, string > messageTable;
	
	public static bool initI18nSupport (string messageBundle) {
		
		try {
			TextAsset file = Resources.Load(messageBundle) as TextAsset;
			if(file != null){
				reader = new StringReader(file.text);
				messageTable = new Dictionary < string, string >();
				loadMessages();
			}
			else{
				return false;
			}
		} catch (Exception ex) {
			Debug.Log(ex.StackTrace);
			return false;
		}
		// The table is created before parsing, so this is true once the file loads and parsing
		// does not throw.
		return messageTable != null;
	}
	
	public static bool initI18nSupport () {
		return initI18nSupport("cf");
	}
	
	public static string getString (string key) {
		// A failed load leaves messageTable null, so each later call retries the load.
		if (messageTable == null && !initI18nSupport()) {
			return DEFAULT_UNKNOWN_I18N_MESSAGE;
		}
		
		try {
			string msg = messageTable[key];
			if (msg != null) {
				return msg;
			}
		} catch (KeyNotFoundException) {
			return DEFAULT_UNKNOWN_I18N_MESSAGE;
		}
		return DEFAULT_UNKNOWN_I18N_MESSAGE;
	}//~getString ()
	
	[MethodImpl(MethodImplOptions.Synchronized)]
	private static void loadMessages () {
		int index;
		int length;
		int keyLength;
		for (; ; ) {
			string theLine = readLine();
			if (theLine == null) {
				return;
			}
			if (theLine.Length > 0) {
				length = theLine.Length;
				for (index = 0; index < length; index ++) {
					if (WHITESPACE_CHARS.IndexOf(theLine[index]) == -1) {
						break;
					}
				}
				// if empty line continue
				if (index == length) {
					continue;
				}
				
				switch (theLine[index]) {
					// if comments then continue
				case '#':
				case '!':
					continue;
				}
				// For example, "k=Hello \" followed by "  world" becomes "k=Hello world": the
				// backslash is cut and the next line's leading whitespace is dropped.
				while (continueLine(theLine)) {
					string nextLine = readLine();
					if (nextLine == null) {
						// At end of input, a trailing continuation backslash is simply removed.
						nextLine = System.String.Empty;
					}
					string loppedLine = theLine.Substring(0, length - 1);
					// Advance beyond whitespace on new line
					int startIndex;
					for (startIndex = 0; startIndex < nextLine.Length; startIndex ++) {
						if (WHITESPACE_CHARS.IndexOf(nextLine[startIndex]) == -1) {
							break;
						}
					}
					nextLine = nextLine.Substring(startIndex);
					theLine = loppedLine + nextLine;
					length = theLine.Length;
				}
				for (keyLength = index; keyLength < length; keyLength ++) {
					char tmp = theLine[keyLength];
					// A backslash skips the next character, so "a\=b=c" keeps "a\=b" as the key,
					// and convertString turns it into "a=b".
					if (tmp == '\\') keyLength ++;
					else if (KEY_VALUE_SEPARATORS.IndexOf(tmp) != -1) {
						break;
					}
				}
				int valueIndex;
				for (valueIndex = keyLength; valueIndex < length; valueIndex ++) {
					if (WHITESPACE_CHARS.IndexOf(theLine[valueIndex]) == -1) {
						break;
					}
				}
				// In "key : value", whitespace is skipped, ':' is stepped over, and more
				// whitespace is skipped, leaving "value".
				if (valueIndex < length) if (STRICT_KEY_VALUE_SEPARTORS.IndexOf(theLine[valueIndex]) != -1) {
						valueIndex ++;
					}
				for (; valueIndex < length; valueIndex ++) {
					if (WHITESPACE_CHARS.IndexOf(theLine[valueIndex]) == -1) {
						break;
					}
				}
				System.String key = theLine.Substring(index, Math.Min(keyLength, length) - index).ToString();
				// When no separator was found, keyLength equals length and the value is empty.
				System.String value = (keyLength < length) ? theLine.Substring(valueIndex, (length) - (valueIndex)).ToString() : System.String.Empty;
				key = convertString(key);
				value = convertString(value);
				
				// A key given again takes the later value.
				messageTable[key] = value;
			}//~if( theLine.Length > 0 )
		}// ~for
	}//~loadMessages ()
	
	private static string readLine () {
		return reader.ReadLine();
	}//~readLine()
	
	private static bool continueLine (string line) {
		int slashCount = 0;
		int index = line.Length - 1;
		// Only an odd count of trailing backslashes continues the line; "x\\" ends with an escaped
		// backslash instead.
		while (index >= 0 && line[index --] == '\\') {
			slashCount ++;
		}
		return slashCount % 2 == 1;
	}//~continueLine ()
	
	private static string convertString (string theString) {
		char aChar;
		int len = theString.Length;
		StringBuilder outBuffer = new StringBuilder(len);
		
		// After a backslash, t, r, n and f become control characters, u starts a hex code, and any
		// other character is kept as is, so "\:" gives ":".
		for (int x = 0; x < len; ) {
			aChar = theString[x++];
			if (aChar == '\\') {
				aChar = theString[x ++];
				if (aChar == 'u') {
					// A \u cut short by the end of the line counts as a bad hex digit.
					if (x + 4 > len) {
						return DEFAULT_UNKNOWN_I18N_MESSAGE;
					}
					int value = 0;
					for (int i = 0; i < 4; i ++) {
						aChar = theString[x ++];
						switch (aChar) {
						case '0':
						case '1':
						case '2':
						case '3':
						case '4':
						case '5':
						case '6':
						case '7':
						case '8':
						case '9':
							value = (value << 4) + aChar - '0';
							break;
						case 'a':
						case 'b':
						case 'c':
						case 'd':
						case 'e':
						case 'f':
							value = (value << 4) + 10 + aChar - 'a';
							break;
						case 'A':
						case 'B':
						case 'C':
						case 'D':
						case 'E':
						case 'F':
							value = (value << 4) + 10 + aChar - 'A';
							break;
						default:
							// One bad digit replaces the whole key or value with "???".
							return DEFAULT_UNKNOWN_I18N_MESSAGE;
						}
					}
					outBuffer.Append((char)value);
				} else {
					if (aChar == 't')
						aChar = '\t';
					else if (aChar == 'r')
						aChar = '\r';
					else if (aChar == 'n')
						aChar = '\n';
					else if (aChar == 'f')
						aChar = '\f';
					outBuffer.Append(aChar);
				}
			} else
				outBuffer.Append(aChar);
		}
		return outBuffer.ToString();
	}//~convertString ()

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}//~class
