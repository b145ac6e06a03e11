// Plain stand-in for Internet Explorer's ActiveX browser control (AxSHDocVw) and its document
// model (mshtml), which no machine here has. It shows, as text, which page it holds, and its
// Document lists the <input> elements (name, value) read from the local page last navigated to.
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : Label
	{
		private Control containingControl;
		private mshtml.HTMLDocument document = new mshtml.HTMLDocument("");

		public Control ContainingControl
		{
			get { return containingControl; }
			set { containingControl = value; }
		}

		public object Document
		{
			get { return document; }
		}

		public void Navigate(string url)
		{
			string page = "";
			if (url != "about:blank" && File.Exists(url))
			{
				page = File.ReadAllText(url);
			}
			// Internet Explorer loads a page later, so until the next page is loaded its Document
			// stays that of the page before about:blank.
			if (url != "about:blank")
			{
				document = new mshtml.HTMLDocument(page);
			}
			Text = url;
		}

		public void Stop()
		{
		}
	}
}

namespace mshtml
{
	public interface IHTMLElement
	{
		object getAttribute(string strAttributeName, int lFlags);
	}

	public interface IHTMLElementCollection : IEnumerable
	{
	}

	public class HTMLDocument
	{
		private string page;

		public HTMLDocument(string page)
		{
			this.page = page;
		}

		public IHTMLElementCollection getElementsByTagName(string v)
		{
			ElementList list = new ElementList();
			foreach (Match tag in Regex.Matches(page, "<" + v + @"\b[^>]*>", RegexOptions.IgnoreCase))
			{
				list.Add(new Element(tag.Value));
			}
			return list;
		}

		public void close()
		{
		}

		private class ElementList : ArrayList, IHTMLElementCollection
		{
		}

		private class Element : IHTMLElement
		{
			private string tag;

			public Element(string tag)
			{
				this.tag = tag;
			}

			public object getAttribute(string strAttributeName, int lFlags)
			{
				Match m = Regex.Match(tag, @"\b" + strAttributeName + @"\s*=\s*(""([^""]*)""|'([^']*)'|([^\s>]*))", RegexOptions.IgnoreCase);
				if (!m.Success)
				{
					return "";
				}
				return m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value;
			}
		}
	}
}
