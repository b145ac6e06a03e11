using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Runs test code on one STA thread with a message pump, and answers the windows the code
	/// opens (modal ones too) from a timer: each new form is recorded in Seen and handed to the
	/// handler registered for its type; message boxes are recorded in Messages and answered.
	/// </summary>
	public static class Ui
	{
		public static readonly List<Form> Seen = new List<Form>();
		public static readonly List<string> Messages = new List<string>();
		public static DialogResult Answer = DialogResult.OK;
		static readonly Dictionary<Type, Action<Form>> handlers = new Dictionary<Type, Action<Form>>();
		static readonly object gate = new object();
		static Thread thread;
		static Action work;
		static Exception failure;
		static readonly AutoResetEvent ready = new AutoResetEvent(false);
		static readonly AutoResetEvent done = new AutoResetEvent(false);

		public static string Dir
		{
			get { return Application.StartupPath; }
		}

		public static void Run(Action test)
		{
			lock (gate)
			{
				if (thread == null)
				{
					thread = new Thread(Loop);
					thread.SetApartmentState(ApartmentState.STA);
					thread.IsBackground = true;
					thread.Start();
				}
				work = test;
				failure = null;
				ready.Set();
				if (!done.WaitOne(TimeSpan.FromMinutes(3)))
				{
					throw new TimeoutException("the UI thread did not finish");
				}
				if (failure != null)
				{
					throw new Exception("on the UI thread: " + failure.Message, failure);
				}
			}
		}

		static void Loop()
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate { Answer_Windows(); };
			timer.Start();
			while (true)
			{
				ready.WaitOne();
				Seen.Clear();
				Messages.Clear();
				handlers.Clear();
				Answer = DialogResult.OK;
				try
				{
					Reset();
					work();
				}
				catch (Exception e)
				{
					failure = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				}
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					try { f.Dispose(); } catch (Exception) { }
				}
				Pump(50);
				done.Set();
			}
		}

		static void Answer_Windows()
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
			{
				if (Seen.Contains(f) || !f.Visible)
				{
					continue;
				}
				Seen.Add(f);
				if (f.GetType().FullName.Contains("MessageBox"))
				{
					FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					Messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
					f.DialogResult = Answer;
					f.Close();
					continue;
				}
				Action<Form> handle;
				if (handlers.TryGetValue(f.GetType(), out handle))
				{
					handle(f);
				}
			}
		}

		/// <summary> Runs the handler when a window of type T appears (modal windows too). </summary>
		public static void WhenShown<T>(Action<T> handle) where T : Form
		{
			handlers[typeof(T)] = delegate(Form f) { handle((T)f); };
		}

		public static void CloseWhenShown<T>() where T : Form
		{
			WhenShown<T>(delegate(T f) { Close(f); });
		}

		/// <summary>
		/// Closes a shown window. A modal one ends through its DialogResult: Mono ignores Close
		/// while another modal window (the one that opened it) is still the active one.
		/// </summary>
		public static void Close(Form f)
		{
			if (f.Modal)
			{
				f.DialogResult = DialogResult.Cancel;
			}
			else
			{
				f.Close();
			}
		}

		/// <summary> Processes window messages for ms milliseconds. </summary>
		public static void Pump(int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			do
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			while (DateTime.Now < end);
		}

		/// <summary> Calls an instance method, private ones too, by name. </summary>
		public static object Invoke(object target, string method, params object[] args)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		/// <summary> A field, private ones of base classes too, by name. </summary>
		static FieldInfo Field(object target, string field)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (f != null)
				{
					return f;
				}
			}
			throw new MissingFieldException(target.GetType().FullName, field);
		}

		public static object Get(object target, string field)
		{
			return Field(target, field).GetValue(target);
		}

		public static T Get<T>(object target, string field)
		{
			return (T)Get(target, field);
		}

		public static void Set(object target, string field, object value)
		{
			Field(target, field).SetValue(target, value);
		}

		/// <summary>
		/// Answers the next file or folder dialog (Mono's own DialogForm) as a user does: types text
		/// into its File name box (several names quoted) and presses Open or Save, or, in a folder
		/// dialog, picks text as the folder. Returns the timer that waits for the dialog, for a
		/// caller to stop should none come.
		/// </summary>
		public static System.Windows.Forms.Timer AnswerFileDialog(string text)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
				if (form == null)
				{
					return;
				}
				timer.Stop();
				object dialog = Get(form, "owner");
				if (dialog is FolderBrowserDialog)
				{
					((FolderBrowserDialog)dialog).SelectedPath = text;
					form.DialogResult = DialogResult.OK;
					return;
				}
				Get<ComboBox>(dialog, "fileNameComboBox").Text = text;
				Get<Button>(dialog, "openSaveButton").PerformClick();
			};
			timer.Start();
			return timer;
		}

		/// <summary> The working copy of the open album. </summary>
		public static string AlbumFile
		{
			get { return Path.Combine(Dir, "temp/album.pvp"); }
		}

		/// <summary> A value of an xml file of the program (a path in Dir, or a full one), as XMLRW reads it. </summary>
		public static string Read(string file, string id, string node, int child)
		{
			return new XMLRW.xml_Update().xml_Scene_Read(Path.Combine(Dir, file), id, node, child);
		}

		static string logAtStart;

		/// <summary> The text of the program's error log. </summary>
		public static string ErrorLog
		{
			get { return File.ReadAllText(Path.Combine(Dir, "PVErrorLog.txt")); }
		}

		/// <summary> Nothing was written to the error log since the test began. </summary>
		public static void NoErrorLogged()
		{
			Assert.Equal(logAtStart, ErrorLog);
		}

		/// <summary>
		/// Writes an album as the Dialog and Manage's SaveData leave it: temp/album.pvp with a scene
		/// per image (BELTAZA_n_PV.jpg at the given position, named "Scene - n"), the images
		/// (width x height, a colour each) in Pano_Album/name/PV_Images and PT_Images, and the copy
		/// Pano_Album/name.pvp.
		/// </summary>
		public static void MakeAlbum(string name, string lens, int scenes, int width, int height, string position)
		{
			string album = Path.Combine(Dir, "Pano_Album", name);
			Directory.CreateDirectory(Path.Combine(album, "PV_Images"));
			Directory.CreateDirectory(Path.Combine(album, "PT_Images"));
			new XMLRW.xml_Create().xml_Create_XML("Default", lens, name);
			XMLRW.xml_Update xml = new XMLRW.xml_Update();
			for (int n = 1; n <= scenes; n++)
			{
				new XMLRW.xml_AddDel().xml_Add_Data(AlbumFile, n.ToString(), position);
				xml.xml_Scene_Update(AlbumFile, n.ToString(), "/PVImage", 0, "BELTAZA_" + n + "_PV.jpg");
				xml.xml_Scene_Update(AlbumFile, n.ToString(), "/PVImage", 4, "Scene - " + n);
				using (Bitmap b = new Bitmap(width, height))
				{
					using (Graphics g = Graphics.FromImage(b))
					{
						g.Clear(Color.FromArgb(80 * n % 256, 100, 200));
					}
					b.Save(Path.Combine(album, "PV_Images", "BELTAZA_" + n + "_PV.jpg"), ImageFormat.Jpeg);
					b.Save(Path.Combine(album, "PT_Images", "BELTAZA_" + n + "_PV.jpg"), ImageFormat.Jpeg);
				}
			}
			xml.xml_Scene_Update(AlbumFile, "", "/MelnoRex", 10, scenes.ToString());
			File.Copy(AlbumFile, album + ".pvp", true);
		}

		/// <summary>
		/// Opens the album from the Dialog's list (the open Dialog, else a new one), as a user does,
		/// and waits until the Navigation window it opens is the active one (the steps build onto
		/// the active form).
		/// </summary>
		public static MelnoRex.Navigation OpenAlbum(string name)
		{
			MelnoRex.Dialog dialog = Application.OpenForms.OfType<MelnoRex.Dialog>().FirstOrDefault() ?? new MelnoRex.Dialog();
			dialog.Show();
			Invoke(dialog, "optOpenAlbum_Click", null, EventArgs.Empty);
			Get<ListBox>(dialog, "lstFiles").Text = name;
			Invoke(dialog, "btnOpen_Click", null, EventArgs.Empty);
			MelnoRex.Navigation nav = Application.OpenForms.OfType<MelnoRex.Navigation>().Single();
			for (int i = 0; i < 100 && Form.ActiveForm != nav; i++)
			{
				Pump(50);
			}
			Assert.Same(nav, Form.ActiveForm);
			return nav;
		}

		/// <summary> Makes a new album in the Dialog (name typed, lens set) and returns the Navigation window it opens. </summary>
		public static MelnoRex.Navigation NewAlbum(string name, string lens)
		{
			MelnoRex.Dialog dialog = new MelnoRex.Dialog();
			dialog.Show();
			Pump(200);
			Get<TextBox>(dialog, "txtAlbumName").Text = name;
			dialog.lensType = lens;
			Invoke(dialog, "startAlbum");
			Pump(400);
			return Application.OpenForms.OfType<MelnoRex.Navigation>().Single();
		}

		static Dictionary<string, byte[]> shipped;

		/// <summary> Puts the shipped state files back and empties the album and temp folders. </summary>
		public static void Reset()
		{
			string[] files = { @"resources/pvp/profile.pvp", @"temp/PreviewChooser.pvp", "PVErrorLog.txt", "preview/s.htm" };
			if (shipped == null)
			{
				string install = Path.Combine(Dir, "../../../install");
				shipped = files.ToDictionary(f => f, f => File.ReadAllBytes(Path.Combine(install, f)));
			}
			foreach (KeyValuePair<string, byte[]> f in shipped)
			{
				File.WriteAllBytes(Path.Combine(Dir, f.Key), f.Value);
			}
			logAtStart = ErrorLog;
			foreach (string d in new[] { "Pano_Album", "temp/pic", "temp/pic2", "temp/pic3" })
			{
				string path = Path.Combine(Dir, d);
				if (Directory.Exists(path))
				{
					Directory.Delete(path, true);
				}
				Directory.CreateDirectory(path);
			}
			File.Delete(Path.Combine(Dir, "temp/album.pvp"));
		}
	}
}
