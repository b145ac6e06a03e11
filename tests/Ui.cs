using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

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
			WhenShown<T>(delegate(T f) { f.Close(); });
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

		public static object Get(object target, string field)
		{
			return target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}

		public static void Set(object target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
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
