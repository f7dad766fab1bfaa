/*
 * Keeps a list of ad image files and their matching links in a folder under persistent data,
 * driven by a local config.xml. InitAd loads the saved config into arrFiles and arrUrl. When the
 * device is reachable over the local area network (not carrier data), InitAd also downloads a
 * fresh config to config.xml.bk and starts ThreadProc on a worker thread. ThreadProc fetches the
 * files that AdManager.CompareTo reports, swaps the lists and replaces config.xml. The game picks
 * random entries, counts shows and clicks in PlayerPrefs, and SendNumberStat reports those
 * counters per file; every access to the two lists goes through objLock because of the worker
 * thread.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Net;

public class AdHelper
{
    /// <summary>
    /// Evaluated when the class is first used; InitAd switches it to a relative folder if
    /// persistentDataPath is empty.
    /// </summary>
    public static string AdFolder = Application.persistentDataPath + "/" + "AdHelper";
    private static string UrlRoot = "http://stats.example/root";
    private static string AppName = "fanshudazhan";
    private static string AdVersion = "androidcn";
    /// <summary>
    /// Parallel to arrUrl: index i gives a file name here and its link there, as GetRandomAdTexture
    /// reads both at the same i. Both lists are null until InitAd runs, so InitAd must be called
    /// before any reader.
    /// </summary>
    private static ArrayList arrFiles = null;
    private static ArrayList arrUrl = null;
    // Guards arrFiles and arrUrl, which ThreadProc refills while the game reads them.
    private static object objLock = new object();
    

    public static void InitAd()
    {
        // The lists are recreated under the lock, so a repeated call starts from empty lists
        // before the saved config is loaded.
        lock (objLock)
        {
            arrFiles = new ArrayList();
            arrUrl = new ArrayList();
        }

        
        if ( Application.persistentDataPath == string.Empty) {
            AdFolder = "./" + "AdHelper";
        }

        if (!Directory.Exists(AdFolder)) {
            Directory.CreateDirectory(AdFolder);
        }


        string ConfigPath;
        ConfigPath = AdFolder + "/config.xml";


        // Without a saved config the lists stay empty, and IsReady is false until ThreadProc fills
        // them.
        if (File.Exists(ConfigPath))
        {
            AdManager adm = new AdManager();
            adm.LoadData(ConfigPath);
            lock (objLock)
            {
                adm.GetAllFiles(ref arrFiles,ref arrUrl);
            }
        }

        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            string url;
            url = UrlRoot + "/" + AppName + "/" + AdVersion + "/" + "config.xml";

            string NewConfigPath;
            // ThreadProc looks for the new config under this same .bk name.
            NewConfigPath = ConfigPath + ".bk";

            // The config download runs on the calling thread. On failure no worker is started, and
            // the lists keep the saved config.
            if (!DownloadFile(url,NewConfigPath )) {
                return ;
            }
            

            Thread td = new Thread(new ThreadStart(ThreadProc));
            td.Start();
            
        }
    }

    
    /// <summary>
    /// Streams the response in 1 KB chunks into LocalPath, overwriting it. Any exception is logged
    /// and turns into false.
    /// </summary>
    private static bool DownloadFile(string url,string LocalPath)
    {
        try
        {
            System.Uri httpUrl = new System.Uri(url);
            HttpWebRequest httpReq = (HttpWebRequest)WebRequest.Create(httpUrl);
            httpReq.Method = "GET";
            httpReq.ContentType = "application/x-www-form-urlencoded";
            // NoCacheNoStore makes each request go to the server instead of a cached copy.
            httpReq.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);

            HttpWebResponse httpResp = (HttpWebResponse)httpReq.GetResponse();
            System.IO.Stream netStream = httpResp.GetResponseStream();
            System.IO.FileStream fs = new FileStream(LocalPath, FileMode.Create, FileAccess.Write);


            long totalDownloadedByte = 0;
            long fileSize = httpResp.ContentLength;
            int by = 0;
            byte[] osBytes = new byte[1024];
            // A reply without a length (-1) is read until the server closes it.
            while (fileSize < 0 || totalDownloadedByte < fileSize) {
                by = netStream.Read(osBytes,0,1024);
                if (by <= 0) {
                    break;
                }
                totalDownloadedByte = by + totalDownloadedByte ;
                fs.Write(osBytes, 0, by);
            }

            netStream.Close();
            httpResp.Close();
            fs.Close();
        }
        catch(System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            return false;
        }

        return true;
    }



    /// <summary>
    /// Runs on the worker thread. The lists are swapped, and config.xml is replaced, only after
    /// every listed file has downloaded.
    /// </summary>
    public static void ThreadProc()
    {

        string LocalPath;
        string NewConfigPath;

        NewConfigPath = AdFolder + "/" + "config.xml.bk";
        string PathConfig = AdFolder + "/" + "config.xml";

        // Nothing to do when InitAd produced no .bk file.
        if (!File.Exists(NewConfigPath )) {
            return;
        }
        AdManager newadm = new AdManager();
        newadm.LoadData(NewConfigPath);


        
        AdManager oldadm = new AdManager();

        
        oldadm.LoadData(PathConfig);

        List<string> gets = new List<string>();
        newadm.CompareTo(oldadm,ref gets);

        string url;

        foreach (string s in gets) {
             // Skips names that resolve outside AdFolder, such as "../a.png".
             if (!IsInsideAdFolder(s)) {
                 continue;
             }
             url = UrlRoot + "/" + AppName + "/" + AdVersion + "/" + s;
             LocalPath = AdFolder + "/" + s;

             // A failed file keeps the old config, so the file is fetched again at the next start.
             if (!DownloadFile(url, LocalPath)) {
                 return;
             }
        }



        // Under the lock, readers see either the old set or the complete new one, never a
        // half-filled list.
        lock (objLock)
        {
            arrFiles.Clear();
            arrUrl.Clear();

            newadm.GetAllFiles(ref arrFiles,ref arrUrl);
        }



        // The old file is deleted first because File.Move fails when the destination already
        // exists.
        File.Delete(PathConfig);
        File.Move(NewConfigPath, PathConfig);
    }


    /// <summary>
    /// Compares full paths against AdFolder plus a trailing separator. The separator rejects a
    /// sibling such as "AdHelperX/a.png" while "img/a.png" passes. Empty names and path errors give
    /// false.
    /// </summary>
    private static bool IsInsideAdFolder(string name)
    {
        if (string.IsNullOrEmpty(name)) {
            return false;
        }
        try
        {
            string baseDir = Path.GetFullPath(AdFolder).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(AdFolder, name));
            return full.StartsWith(baseDir, System.StringComparison.Ordinal);
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    public static string GetRandomAdFile()
    {
        lock (objLock)
        {
            // Integer Random.Range excludes its upper bound: with 3 files it gives 0–2. With none
            // it gives 0, which is greater than Count-1 (-1), so the method returns null.
            int i = Random.Range(0,arrFiles.Count);
            if (i > arrFiles.Count - 1)
            {
                return null;
            }

            return (string)arrFiles[i];
        }
    }

    /// <summary>
    /// Picks the entry under the lock and copies the name and link into the ref arguments. It then
    /// loads the local image outside the lock, blocking until the load completes. With no files it
    /// returns null and leaves both arguments unchanged.
    /// </summary>
    public static Texture GetRandomAdTexture(ref string filename ,ref string url)
    {
        lock (objLock)
        {
            int i = Random.Range(0,arrFiles.Count);
            if (i > arrFiles.Count - 1)
            {
                return null;
            }

            filename = (string) arrFiles[i];
            url = (string)arrUrl[i];
        }

        if (filename == null) {
            return null;
        }
        WWW wwwobj = new WWW("file:///" + AdFolder + "/" + filename);

        while (!wwwobj.isDone) { 
        
        }

        return wwwobj.texture;
    }

    /// <summary>
    /// True once at least one ad file is listed.
    /// </summary>
    public static bool IsReady()
    {
        lock (objLock)
        {
            if (arrFiles.Count > 0 )
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// When on the local area network, sends one GET per listed file carrying its show and click
    /// counters. The sends happen inside the lock, so a ThreadProc list swap waits until they
    /// finish.
    /// </summary>
    public static void SendNumberStat()
    {
        string server = "stats.example";
        int port = 80;

        
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
            lock (objLock)
            {
                for (int i = 0; i < arrFiles.Count; i++) {
                    string url = "/" + "idev/api/ads.php?guid=" + DataManager.Game_Guid + "&sys=" + System.Uri.EscapeDataString(SystemInfo.operatingSystem) + "&product=magicbook" + "&version=" + DataManager.GlobalData_.Version + "&tag=" + (string)arrFiles[i] + "&exposure=" + PlayerPrefs.GetInt(((string)arrFiles[i]) + ":show") + "&click=" + PlayerPrefs.GetInt(((string)arrFiles[i]) + ":click");
                    Debug.Log("--------------- ad surl:" + url);
                    StatHttp.SendHttpStat(server,port,url);
                }
            }
        }
    }

    /// <summary>
    /// PlayerPrefs.GetInt yields 0 for a missing key, so the first call stores 1 under
    /// "&lt;filename&gt;:show".
    /// </summary>
    public static void IncShowNumber(string filename)
    {
        string key = filename + ":" + "show";
        PlayerPrefs.SetInt(key,PlayerPrefs.GetInt(key) + 1);

        Debug.Log("-----------inc show:" + PlayerPrefs.GetInt(key));
    }

    /// <summary>
    /// Same counting as IncShowNumber, under the key "&lt;filename&gt;:click".
    /// </summary>
    public static void IncClickNumber(string filename)
    {
        string key = filename + ":" + "click";
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);

        Debug.Log("-----------inc click:" + PlayerPrefs.GetInt(key));
    }

    
}
