// Stand-in for UnityEngine.TextAsset (Unity engine, not available here): a text or binary resource; text and bytes are settable here
// so loaders and tests can fill it.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes = new byte[0];

		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }

		public string text
		{
			get { return Encoding.UTF8.GetString(m_Bytes); }
			set { m_Bytes = Encoding.UTF8.GetBytes(value ?? ""); }
		}
		public byte[] bytes
		{
			get { return (byte[])m_Bytes.Clone(); }
			set { m_Bytes = value != null ? (byte[])value.Clone() : new byte[0]; }
		}
		public override string ToString() { return text; }
	}
}
