using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ObnoBex.Tests
{
    /// <summary>
    /// The database the program opens (dlLookup.cdf beside the tests), made fresh from the schema.
    /// </summary>
    static class TestDb
    {
        public static string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dlLookup.cdf");
        public static string ConnectionString = frmMain.DBConnectString + PinHandler.GetBpVal();

        public static void Create()
        {
            SqliteConnection.ClearAllPools();
            File.Delete(FilePath);
            Exec(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dlLookup.sql")));
        }

        /// <summary>
        /// Runs sql with values bound to @p0, @p1, ...; a DateTime is bound in the text form the
        /// database keeps.
        /// </summary>
        public static object Scalar(string sql, params object[] values)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + FilePath))
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    object value = values[i] is DateTime ? ((DateTime)values[i]).ToString("yyyy-MM-dd HH:mm:ss") : values[i];
                    cmd.Parameters.AddWithValue("@p" + i, value);
                }
                return cmd.ExecuteScalar();
            }
        }

        public static void Exec(string sql, params object[] values)
        {
            Scalar(sql, values);
        }

        /// <summary>
        /// A row of ALL_CUST or Scans (same layout) from column name and value pairs; other columns
        /// keep their defaults.
        /// </summary>
        public static void InsertCustomer(string table, string afpid, params object[] columnValues)
        {
            List<string> names = new List<string> { "AFPID" }, marks = new List<string> { "@p0" };
            List<object> values = new List<object> { afpid };
            for (int i = 0; i + 1 < columnValues.Length; i += 2)
            {
                names.Add((string)columnValues[i]);
                marks.Add("@p" + values.Count);
                values.Add(columnValues[i + 1]);
            }
            Exec("INSERT INTO " + table + " (" + string.Join(",", names) + ") VALUES (" + string.Join(",", marks) + ")", values.ToArray());
        }
    }

    /// <summary>
    /// Answers the message boxes an action opens, so that a test path with one does not block.
    /// </summary>
    static class Dialogs
    {
        public static List<string> Answer(DialogResult answer, Action action)
        {
            List<string> texts = new List<string>();
            List<Form> answered = new List<Form>();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(EnumerateForms()))
                {
                    if (form.GetType().Name.Contains("MessageBox") && form.Visible && !answered.Contains(form))
                    {
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        texts.Add(text == null ? form.Text : (string)text.GetValue(form));
                        answered.Add(form);
                        // A box that a worker thread opened is closed on that thread.
                        form.BeginInvoke(new MethodInvoker(delegate { form.DialogResult = answer; }));
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }

        static IEnumerable<Form> EnumerateForms()
        {
            foreach (Form form in Application.OpenForms)
            {
                yield return form;
            }
        }
    }

    static class Ui
    {
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(target, args);
        }
    }
}
