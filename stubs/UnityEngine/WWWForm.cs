// Stand-in for UnityEngine.WWWForm (Unity engine, not available here): form fields, encoded as url-encoded bytes (multipart once binary data is added).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		class Field { public string name; public string text; public Encoding encoding; public byte[] data; public string fileName; public string mimeType; }
		readonly List<Field> fields = new List<Field>();
		readonly string boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);
		bool multipart;

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e)
		{
			e.GetBytes(value);   // a null value fails here, as in Unity
			fields.Add(new Field { name = fieldName, text = value, encoding = e });
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			multipart = true;
			// Here a missing file name or MIME type always becomes fieldName + ".dat" and
			// application/octet-stream. Unity first checks whether the contents are a PNG image
			// and, if so, uses ".png" and image/png.
			fields.Add(new Field { name = fieldName, data = contents, fileName = fileName ?? fieldName + ".dat", mimeType = mimeType ?? "application/octet-stream" });
		}

		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				if (!multipart)
				{
					StringBuilder sb = new StringBuilder();
					foreach (Field f in fields)
					{
						if (sb.Length > 0) sb.Append('&');
						sb.Append(HttpUtility.UrlEncode(f.name, f.encoding)).Append('=').Append(HttpUtility.UrlEncode(f.text, f.encoding));
					}
					return Encoding.ASCII.GetBytes(sb.ToString());
				}
				MemoryStream ms = new MemoryStream();
				foreach (Field f in fields)
				{
					string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" +
						(f.data != null ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mimeType : "\r\nContent-Type: text/plain; charset=\"" + f.encoding.WebName + "\"") + "\r\n\r\n";
					Write(ms, Encoding.UTF8.GetBytes(head));
					Write(ms, f.data ?? f.encoding.GetBytes(f.text));
					Write(ms, Encoding.UTF8.GetBytes("\r\n"));
				}
				Write(ms, Encoding.UTF8.GetBytes("--" + boundary + "--\r\n"));
				return ms.ToArray();
			}
		}
		static void Write(MemoryStream ms, byte[] b) { ms.Write(b, 0, b.Length); }
	}
}
