/*
 * Small static helpers. Fun3 reads account prefs and sys_conf row 100 to classify users and to
 * keep a device id, ArrayExtensions fills an array with one value, and MsgBoxTimeout shows a
 * message box that a background thread closes after a delay.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;

namespace Market_Customers.app_code.sync
{
    public static class Fun3
    {
        public static int UserId = -1;
        public static bool DevUsers2(fun f)
        {
            string email = SecretStore.LoadPrefs("PREF_ACCOUNT_NAME", "", encrypted: true);
            // Compares the stored account name, lowercased, with three fixed addresses; an empty
            // pref matches none of them and gives false.
            return email.ToLower().Equals("dev.one@mail.example")
                || email.ToLower().Equals("dev.two@mail.example")
                || email.ToLower().Equals("dev.three@mail.example");
        }

        public static bool TestUsers2(fun f)
        {
            return false;
        }

        public static string GetDevId(fun f)
        {
            // A new id is made when either the pref or sys_conf row 100 is empty (a null query
            // result counts as empty), so both copies are rewritten together with a 14-digit
            // yyyyMMddHHmmss timestamp.
            if (SecretStore.LoadPrefs("online_dev_id", "", encrypted: true).Equals("")
                || (f.excute_query("select value_ from sys_conf where id=100") ?? "").Equals(""))
            {
                string onlineDevId = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                SecretStore.SavePrefs("online_dev_id", onlineDevId, encrypted: true);
                f.excute_query("update sys_conf set value_='" + onlineDevId + "' where id=100");
            }
            // Reads the value back from the pref instead of returning onlineDevId, so both
            // branches return the stored value.
            return SecretStore.LoadPrefs("online_dev_id", "", encrypted: true);
        }

        public static int GetActiveUsers(fun f)
        {
            return 1;
        }

        public static string GetCurrentDateF(string fmt)
        {
            return DateTime.Now.ToString(fmt, CultureInfo.InvariantCulture);
        }

        public static bool FindStringInArray(string[] arr, string v)
        {
            if (arr == null) return false;
            // Contains uses default string equality, so the match is case-sensitive.
            return arr.Contains(v);
        }
    }

    public static class ArrayExtensions
    {
        public static void Fill<T>(this T[] array, T value)
        {
            if (array == null) throw new ArgumentNullException("array");

            for (int i = 0; i < array.Length; i++)
            {
                array[i] = value;
            }
        }
    }

    public static class MsgBoxTimeout {
      // دالة مغلفة
      public static void Show(string text, string caption, int timeoutMs = 5000) {
        // After the delay, the thread looks up a top-level window by its caption alone; if the box
        // is already closed, FindWindow returns zero and no message is sent.
        Thread t = new Thread(() => {
          Thread.Sleep(timeoutMs);
          IntPtr hWnd = FindWindow(null, caption);
          if (hWnd != IntPtr.Zero) {
            SendMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
          }
        });
        t.Start();
        // MessageBox.Show blocks this thread until the box closes, either by the user or by
        // WM_CLOSE from the timer thread; the timer thread runs through its sleep in both cases.
        MessageBox.Show(text, caption);
      }

      [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
      private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

      [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
      private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

      /// <summary>
      /// Windows message that asks a window to close; sending it dismisses the box as if the user
      /// had closed it.
      /// </summary>
      private const int WM_CLOSE = 0x0010;
    }

}
