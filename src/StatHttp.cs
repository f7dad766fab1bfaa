/*
 * Sends usage statistics as hand-written HTTP/1.1 GET requests over plain TCP sockets. SendStat
 * first sends a snapshot of player properties. It then replays query lines queued in
 * magicbookstatfile.dat and finishes with a session line that carries start time and duration. The
 * query strings are built from DataManager state and PrefData.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System;


public class StatHttp:MonoBehaviour
{

    /// <summary>
    /// Returns -1 when the connect fails, 0 when sending throws, and otherwise the number of bytes
    /// sent. The reply is read and discarded so that the exchange completes before the socket
    /// closes.
    /// </summary>
    public static int SendHttpStat(string server,int port,string url)
    {

        Socket s;
        s = new Socket(AddressFamily.InterNetwork, SocketType.Stream,ProtocolType.Tcp);


        try
        {
            s.Connect(server, port);
        }
        catch (SocketException ex)
        {
            Debug.Log(ex.ToString());
            s.Close();
            return -1;
        }

        StringBuilder sb = new StringBuilder();
        
        sb.Append("GET ");
        sb.Append(url);
        sb.Append(" HTTP/1.1\r\nHost: stats.example\r\nAccept: */*\r\nConnection: close\r\n\r\n");

        byte[] byte_request = System.Text.Encoding.UTF8.GetBytes(sb.ToString());

        int ret = 0;
        try
        {
             ret = s.Send(byte_request);
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
            s.Close();
            return 0;
        }

        byte[] byte_result = new byte[256];

        try
        {
            int recv = s.Receive(byte_result,byte_result.Length,0);

            // Receive returns 0 once the server closes the connection, which the Connection: close
            // header requests; that ends the loop.
            while (recv > 0)
            {
                recv = s.Receive(byte_result, byte_result.Length, 0);
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }


        s.Close();

        return ret;
    }

    /// <summary>
    /// The OS name and start timestamp are URL-escaped; duration is Time.time, the seconds since
    /// the game started.
    /// </summary>
    public static string GetStatCountStr()
    {
        string qurl;

        qurl = "/idev/api/" + "magicbook.php?" +
            "action=" + "down" + "&" +
            "guid=" + DataManager.Game_Guid + "&" +
            "sys=" + Uri.EscapeDataString(SystemInfo.operatingSystem) + "&" +
            "version=" + DataManager.GlobalData_.Version + "&" +
            "btime=" + Uri.EscapeDataString(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + "&" +
            "duration=" + Time.time;


        return qurl;
    }

    public static string GetStatPropertyStr()
    {
        
        string NewbieLevels;
        string ZhanguoLevels;
        string qurl;

        NewbieLevels = PrefData.GetString("NewbieLevels",string.Empty); 
        ZhanguoLevels = PrefData.GetString("ZhanguoLevels",string.Empty);

        NewbieLevels = GetPassLevels(NewbieLevels);
        ZhanguoLevels = GetPassLevels(ZhanguoLevels);

        qurl = "/" + "idev/api/" + "magicbook.php?" +
            "action=" + "info" + "&" +
             "guid=" + DataManager.Game_Guid + "&" +
            "total=" + DataManager.PlayerData_.TotalGold + "&" +
            "cloth=" + DataManager.PlayerData_.ClothList + "&" +
            "award=" + DataManager.AchieveData_.AchievementList + "&" +
            "infinite=" + DataManager.PlayerData_.InfiniteCount + "&" +
            "challange=" + DataManager.PlayerData_.ChallangeCount + "&" +
            "newbie=" + NewbieLevels + "&" +
            "zhanguo=" + ZhanguoLevels;

        return qurl;

    }

    /// <summary>
    /// Splits the saved records on '$', parses each one with a single reused LevelDataExt, and
    /// lists the positions of passed records. For example, three records with the first and third
    /// passed give "0:2:". Empty input returns an empty string.
    /// </summary>
    public static string GetPassLevels(string strLevels)
    {
        string str = string.Empty;
        if (strLevels == string.Empty)
        {
            return str;
        }

        string[] arrLevels;
        arrLevels = strLevels.Split('$');

        LevelDataExt ext;
        ext = new LevelDataExt();
        for (int i = 0; i < arrLevels.Length; i++)
        {
            ext.SetStrValue(arrLevels[i]);
            
            if (ext.Passed == true)
            {
                str = str + i + ":";
            }
        }
        
        return str;
    }

    //发送统计数据
    public static void SendStat()
    {

        //判断是否有旧的统计数据
        string PathMagicBook;
        string qurl; 

        PathMagicBook = Application.persistentDataPath + "/" + "magicbookstatfile.dat";
        string server = "stats.example";
        int port = 80;

        //发送个人属性数据

        qurl = GetStatPropertyStr();
        SendHttpStat(server, port, qurl);


        //发送历史记录数据
        if (File.Exists(PathMagicBook))
        {
            
            StreamReader sr = new StreamReader(PathMagicBook);
            int ret = 0;
            // Stops at the first failed send; ret keeps the result of the last attempt.
            while(!sr.EndOfStream )
            {
                qurl = sr.ReadLine();
                ret = SendHttpStat(server,port,qurl);

                if ( ret <= 0)
                {
                    break;
                }
            }
            sr.Close();

            // The file is deleted only when the last send succeeded. After a failure, every line,
            // including those already sent, is replayed next time. An empty file leaves ret at 0
            // and is kept.
            if (ret > 0)
            {

                File.Delete(PathMagicBook);
            }
        }


        qurl = GetStatCountStr();
        SendHttpStat(server, port, qurl);



    }
}
