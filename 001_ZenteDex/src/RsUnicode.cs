/*
 * Filters strings by Unicode code point against a whitelist. A lazily created singleton is seeded
 * with inclusive ranges for Latin, Hangul, kana and CJK ideograph blocks. RemoveInvalidUnicode
 * keeps only characters that lie inside one of those ranges and are not on the explicit block
 * list. Surrogate pairs are joined into one code point before the test, so characters above U+FFFF
 * are judged by their full value. RemoveSurrogatePair instead drops every such character
 * regardless of the lists.
 */
using System.Text;
using System.Collections.Generic;

public class RsUnicode
{
	// 각 언어별 유니코당 대역 정리
#region 제어 문자 영역
	public const int CL = 0x000D; // Carriage Return   				// 13
	public const int LF = 0x000A; // Line Feed              			// 10
	public const int TAB = 0x0009; // Horizontal Tabulation 			// 9
#endregion

#region 영자 영역
	public const int Basic_Latin_Start = 0x0000;					// 0
	public const int Basic_Latin_End = 0x007F;					// 127

	public const int Latin_1_Supplement_Start = 0x0080;					// 128
	public const int Latin_1_Supplement_End = 0x00FF;					// 255
#endregion

#region 한글 영역
	// 우리가 흔히 말하는 자모 영역
	public const int Hangul_Jamo_Start = 0x1100;					// HANGUL CHOSEONG KIYEOK			// 4352					// but to isolated 0xE0061100
	public const int Hangul_Jamo_End = 0x11FF;					// 4607

	// 한글 확장
	public const int Hangul_Jamo_Extended_A_Start = 0xA960;
	public const int Hangul_Jamo_Extended_A_End = 0xA97F;

	public const int Hangul_Jamo_Extended_B_Start = 0xD780;
	public const int Hangul_Jamo_Extended_B_End = 0xD7FF;

	// 조합할 수 없는 것, 엥?
	public const int Hangul_Compatibility_Jamo_Start = 0x3130;					// 12592
	public const int Hangul_Compatibility_Jamo_End = 0x318F;					// 12687

	// 관리할 만한 영역이다.
	public const int Hangul_Syllables_Start = 0xAC00;					// HANGUL SYLLABLE GA		// 44032
	public const int Hangul_Syllables_End = 0xD7AF;					// 55215

	public const int Half_Hangul_Jamo_Start = 0xFFA1;					// 65441
	public const int Half_Hangul_Jamo_End = 0xFFDF;					// 65503
#endregion

#region 일본어 영역
	public const int Hiragana_Start = 0x3040;					// 12352					// HIRAGANA LETTER SMALL A
	public const int Hiragana_End = 0x309F;					// 12447

	public const int Katakana_Start = 0x30A0;					// 12448					// KATAKANA-HIRAGANA DOUBLE HYPHEN
	public const int Katakana_End = 0x30FF;					// 12543					// KATAKANA DIGRAPH KOTO

	public const int Half_Katakana_Start = 0xFF61;					// 65377					// HALFWIDTH IDEOGRAPHIC FULL STOP
	public const int Half_Katakana_End = 0xFF9F;					// 65439					// HALFWIDTH KATAKANA VOICED SOUND MARK
#endregion

#region 한자 영역
	public const int CJK_Unified_Ideographs_Start = 0x4E00;					// 19968					// CJK UNIFIED IDEOGRAPH-4E00
	public const int CJK_Unified_Ideographs_End = 0x9FD5;					// 40917					// CJK UNIFIED IDEOGRAPH-9FD5

	public const int CJK_Compatibility_Ideographs_Start = 0xF900;					// 63744					// CJK COMPATIBILITY IDEOGRAPH-F900
	public const int CJK_Compatibility_Ideographs_End = 0xFAFF;					// 64255

	public const int CJK_Unified_Ideographs_Extension_A_Start = 0x3400;					// 13312					// CJK IDEOGRAPH EXTENSION A, FIRST
	public const int CJK_Unified_Ideographs_Extension_A_End = 0x4DBF;					// 19903					// CJK IDEOGRAPH EXTENSION A, LAST

	public const int CJK_Unified_Ideographs_Extension_B_Start = 0x20000;					// 131072					// CJK IDEOGRAPH EXTENSION B, FIRST
	public const int CJK_Unified_Ideographs_Extension_B_End = 0x2A6DF;					// 173791					// CJK IDEOGRAPH EXTENSION B, LAST

	public const int CJK_Unified_Ideographs_Extension_C_Start = 0x2A700;					// 173824					// CJK UNIFIED IDEOGRAPH EXTENSION-C
	public const int CJK_Unified_Ideographs_Extension_C_End = 0x2B73F;					// 177983					// CJK UNIFIED IDEOGRAPH EXTENSION-C

	public const int CJK_Unified_Ideographs_Extension_D_Start = 0x2B740;					// 177984
	public const int CJK_Unified_Ideographs_Extension_D_End = 0x2B81F;					// 178207

	public const int CJK_Unified_Ideographs_Extension_E_Start = 0x2B820;					// 178208					// CJK UNIFIED IDEOGRAPH EXTENSION-E RANGE
	public const int CJK_Unified_Ideographs_Extension_E_End = 0x2CEAF;					// 183983					// CJK UNIFIED IDEOGRAPH EXTENSION-E RANGE

	public const int CJK_Compatibility_Ideographs_Supplement_Start = 0x2F800;					// 194560					// CJK COMPATIBILITY IDEOGRAPH-2F800
	public const int CJK_Compatibility_Ideographs_Supplement_End = 0x2FA1F;					// 195103
#endregion
	
#region 중국어 보충 영역
	public const int Miscellaneous_Symbols_Start = 0x2600;					// 9728					// BLACK SUN WITH RAYS
	public const int Miscellaneous_Symbols_End = 0x26FF;					// 9983					// ☀ ☁ ☂ ☃ ☘	...
#endregion

	/// <summary>
	/// Created on first access to Get; its block list and range list then persist for the rest of
	/// the run.
	/// </summary>
	private static RsUnicode m_instance;

	/// <summary>
	/// Checked before the ranges, so an entry here wins even when its code lies inside an allowed
	/// range.
	/// </summary>
	List<int> InvalidUnicodeList = new List<int>();
	/// <summary>
	/// Inclusive ranges scanned in insertion order; overlapping entries do no harm because the
	/// first match returns.
	/// </summary>
	List<UnicodeRangeData> ValidUnicodeRangeList = new List<UnicodeRangeData>();

	public RsUnicode()
	{
	}

	public static RsUnicode Get
	{
		get {
			if(m_instance == null)
			{
				// The default ranges are added only here, once. After ClearValidateData they are
				// not restored by a later Get, because the instance already exists.
				m_instance = new RsUnicode();
				// 영자
				m_instance.AddValidUnicodeRange(Basic_Latin_Start, Basic_Latin_End);
				m_instance.AddValidUnicodeRange(Latin_1_Supplement_Start, Latin_1_Supplement_End);

				// 한글
				m_instance.AddValidUnicodeRange(Hangul_Jamo_Start, Hangul_Jamo_End);										// 자음, 모음
				m_instance.AddValidUnicodeRange(Hangul_Compatibility_Jamo_Start, Hangul_Compatibility_Jamo_End);
				m_instance.AddValidUnicodeRange(Hangul_Syllables_Start, Hangul_Syllables_End);

				// 일본어
				m_instance.AddValidUnicodeRange(Hiragana_Start, Hiragana_End);
				m_instance.AddValidUnicodeRange(Katakana_Start, Katakana_End);
				m_instance.AddValidUnicodeRange(Half_Katakana_Start, Half_Katakana_End);

				// 중국어
				m_instance.AddValidUnicodeRange(CJK_Unified_Ideographs_Start, CJK_Unified_Ideographs_End);
				m_instance.AddValidUnicodeRange(CJK_Compatibility_Ideographs_Start, CJK_Compatibility_Ideographs_End);
				m_instance.AddValidUnicodeRange(CJK_Unified_Ideographs_Extension_A_Start, CJK_Unified_Ideographs_Extension_A_End);
				m_instance.AddValidUnicodeRange(CJK_Unified_Ideographs_Extension_B_Start, CJK_Unified_Ideographs_Extension_B_End);
				m_instance.AddValidUnicodeRange(CJK_Unified_Ideographs_Extension_C_Start, CJK_Unified_Ideographs_Extension_C_End);
				m_instance.AddValidUnicodeRange(CJK_Unified_Ideographs_Extension_D_Start, CJK_Unified_Ideographs_Extension_D_End);
				m_instance.AddValidUnicodeRange(CJK_Unified_Ideographs_Extension_E_Start, CJK_Unified_Ideographs_Extension_E_End);
				m_instance.AddValidUnicodeRange(CJK_Compatibility_Ideographs_Supplement_Start, CJK_Compatibility_Ideographs_Supplement_End);
			}

			return m_instance;
		}
	}

	public void AddInvalidUnicode(int code)
	{
		InvalidUnicodeList.Add(code);
	}

	public void AddValidUnicodeRange(int min, int max)
	{
		ValidUnicodeRangeList.Add(new UnicodeRangeData(min, max));
	}

	public void ClearValidateData()
	{
		// With both lists empty, IsAllowUnicode returns false for every code, so
		// RemoveInvalidUnicode returns an empty string until ranges are added again.
		InvalidUnicodeList.Clear();
		ValidUnicodeRangeList.Clear();
	}

	public string RemoveInvalidUnicode(string str)
	{
		// The capacity is the input length, the most the output can need; a null str throws at
		// str.Length.
		StringBuilder newString = new StringBuilder(str.Length);

		for(int i=0; i< str.Length; i++)
		{
			// A lone surrogate is not a pair and is tested as its own UTF-16 value, 0xD800 to
			// 0xDFFF. That value lies outside every default range, so it is dropped.
			if(char.IsSurrogatePair(str, i))
			{
				// The pair is combined into one code point and i moves past the low surrogate.
				// U+20000 from CJK Extension B is kept, while U+1F600 fits no range and both
				// halves are dropped.
				int code = char.ConvertToUtf32(str, i);
				i++;
				if(IsAllowUnicode(code))
					newString.Append(char.ConvertFromUtf32(code));
			}
			else if(IsAllowUnicode(str[i]))
				newString.Append(str[i]);
		}

		return newString.ToString();
	}

	public string RemoveSurrogatePair(string str)
	{
		StringBuilder newString = new StringBuilder(str.Length);

		// 한자 등 2byte 문자 쌍을 이루는 문자는 제거한다.
		for(int i=0; i< str.Length; i++)
		{
			// Both units of a pair are skipped together. Characters below U+FFFF, including the
			// common CJK ideographs, are kept, so only characters above U+FFFF, such as Extension
			// B ideographs or emoji in that plane, are removed.
			if(char.IsSurrogatePair(str, i))
				i++;
			else
				newString.Append(str[i]);
		}

		return newString.ToString();
	}

	/// <summary>
	/// Costs one pass over the block list and, if not blocked, a scan of the ranges for each
	/// character tested.
	/// </summary>
	bool IsAllowUnicode(int code)
	{
		foreach(int c in InvalidUnicodeList)
		{
			if(c == code)
				return false;
		}

		foreach(UnicodeRangeData data in ValidUnicodeRangeList)
		{
			if(code >= data.min && code <= data.max)
				return true;
		}

		return false;
	}
}

/// <summary>
/// Bounds are inclusive; nothing checks that min is not above max, and such a range matches no
/// code.
/// </summary>
public class UnicodeRangeData
{
	public int min;
	public int max;

	public UnicodeRangeData(int min, int max)
	{
		this.min = min;
		this.max = max;
	}
}
