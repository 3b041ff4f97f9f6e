// Stand-in for Unity's WWWForm: fields sent as an application/x-www-form-urlencoded body.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Unity's WWWForm also has AddBinaryData, which switches the body to multipart/form-data. This
	/// stub lacks it and always sends url-encoded text.
	/// </summary>
	public class WWWForm
	{
		readonly StringBuilder m_Body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (m_Body.Length > 0) m_Body.Append('&');
			m_Body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public byte[] data { get { return Encoding.UTF8.GetBytes(m_Body.ToString()); } }
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
