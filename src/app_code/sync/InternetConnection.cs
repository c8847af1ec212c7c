/*
 * Decides whether the app should go online: check_internet pings a fixed host with a 32-byte
 * payload and a 1000 ms timeout, and check_socket_once_day runs a once-a-day gate built from
 * stored prefs and the static checked_ flag.
 */
using System;
using System.Net.NetworkInformation;
using Market_Customers.app_code.sync;
using System.Diagnostics;

namespace Market_Customers.app_code.sync
{
  public class InternetConnection
  {
    /// <summary>
    /// Set on the first call that gets past the same-day test; together with the stored date, it
    /// makes later calls on the same day return false.
    /// </summary>
    public static bool checked_ = false;

    public static bool check_internet()
    {
      bool pingable = false;
      try
      {
        using (Ping ping_server = new Ping())
        {
          string host_name = "www.google.com";
          byte[] buffer = new byte[32];

          int timeout = 1000;
          PingOptions po = new PingOptions();

          // A failed name lookup, a missing network or any other exception is caught below and
          // reported as not pingable, so callers only ever see true or false.
          PingReply objPinResult = ping_server.Send(host_name, timeout, buffer, po);
          if (objPinResult.Status == IPStatus.Success)
          {
            pingable = true;
          }
          else
          {
            pingable = false;
          }
        }
      }
      catch (Exception)
      {
        pingable = false;
      }
      return pingable;
    }

    public static bool check_socket_once_day(fun f)
    {
      if (!fun.check_online_share_conn())
      {
        Trace.WriteLine("S2:C1");

        string cr_date = fun_sqlite.get_current_date();
        // Returns false only when today's date is already stored as done and checked_ was set
        // earlier in this process; after a restart, the first call goes on to the checks below.
        if (SecretStore.LoadPrefs("online_date_done", "", encrypted: true).Equals(cr_date) && checked_)
        {
          Trace.WriteLine("S2:F1");
          return false;
        }
        InternetConnection.checked_ = true;

        if (SecretStore.LoadPrefs("PREF_ACCOUNT_NAME", "", encrypted: true).Equals(""))
        {
          Trace.WriteLine("S2:F2");
          return false;
        }

        // The mac_block pref is read right after this call, so any value this call stores affects
        // the result of this same check.
        f.check_black_list_mac(SecretStore.LoadPrefs("mac", "", encrypted: true));
        if (SecretStore.LoadPrefs("mac_block", "", encrypted: true).Equals("1"))
        {
          Trace.WriteLine("S2:F3");
          return false;
        }

        return true;
      }
      else
      {
        Trace.WriteLine("S2:F4");
        return false;
      }
    }
  }
}
