using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HostSonar.Tests
{
	// Runs the program's forms on a thread of their own, answers its modal forms and message
	// boxes, and reaches its private members. Every test starts and ends without HostSonar.ini.
	public abstract class Ui : IDisposable
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly List<KeyValuePair<string, Action<Form>>> answers = new List<KeyValuePair<string, Action<Form>>>();
		public static readonly List<string> Boxes = new List<string>();
		public static readonly Queue<DialogResult> BoxAnswers = new Queue<DialogResult>();
		// While true, message boxes stay open and are not recorded.
		public static volatile bool HoldBoxes;
		public static readonly string Ini = MyIO.GetIniPath();

		static Ui()
		{
			Application.Idle += OnIdle;
		}

		protected Ui()
		{
			File.Delete(Ini);
			lock (answers) { answers.Clear(); Boxes.Clear(); BoxAnswers.Clear(); HoldBoxes = false; }
		}

		public virtual void Dispose()
		{
			File.Delete(Ini);
		}

		public static T Get<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, All).GetValue(o);
		}

		public static void Set(object o, string name, object value)
		{
			o.GetType().GetField(name, All).SetValue(o, value);
		}

		public static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, All).Invoke(o, args);
		}

		public static void Click(object form, string item)
		{
			Get<ToolStripItem>(form, item).PerformClick();
		}

		// The next form of this type to be the newest open form gets act, once.
		public static void Answer(string type, Action<Form> act)
		{
			lock (answers) answers.Add(new KeyValuePair<string, Action<Form>>(type, act));
		}

		static void OnIdle(object sender, EventArgs e)
		{
			Form top = null;
			Action<Form> act = null;
			lock (answers) {
				if (Application.OpenForms.Count == 0)
					return;
				top = Application.OpenForms[Application.OpenForms.Count - 1];
				if (top.GetType().Name == "MessageBoxForm") {
					if (HoldBoxes)
						return;
					Boxes.Add(Get<string>(top, "msgbox_text"));
					top.DialogResult = BoxAnswers.Count > 0 ? BoxAnswers.Dequeue() : DialogResult.OK;
					return;
				}
				if (answers.Count > 0 && answers[0].Key == top.GetType().Name && top.Visible) {
					act = answers[0].Value;
					answers.RemoveAt(0);
				}
			}
			if (act != null)
				act(top);
		}

		// Runs a test body on a new STA thread, so that Application.Exit ends only its forms.
		public static void Run(Action body)
		{
			Exception failure = null;
			Thread t = new Thread(() => {
				try { body(); }
				catch (Exception ex) { failure = ex; }
			});
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			t.Join();
			if (failure != null)
				throw new Exception(failure.Message, failure);
		}

		public static void WaitFor(Func<bool> done, int ms = 15000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (!done()) {
				Assert.True(DateTime.Now < end, "timed out");
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		// Starts the program's main window as Main does, with its one-second timer stopped.
		public static Form1 Start()
		{
			Form1 f = new Form1();
			Get<System.Windows.Forms.Timer>(f, "MyTimer").Enabled = false;
			return f;
		}

		public static MyHostClass Host(Form1 f, int i = 0)
		{
			return Get<MyHostClass[]>(f, "aryHostList")[i];
		}

		public static void WriteIni(params string[] lines)
		{
			File.WriteAllLines(Ini, lines);
		}

		public static string IniData(string section, string key)
		{
			return new MyIO().GetIniData(section, key, Ini, null);
		}

		public static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "hostsonar-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
