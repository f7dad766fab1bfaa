/*
 * Keeps a catalogue of ad entries, each a file name with a URL and an integer Tag, keyed by file
 * name so each name has one entry. LoadData fills it from an XML file through AddData, which lets
 * a higher Tag replace a lower one, and it also sets Interval. CompareTo checks this catalogue
 * against another one and the ad folder, and GetAllFiles exports names and URLs.
 */
using System.IO;
using System.Xml ;
using System.Collections;
using System.Collections.Generic ;

public class AdData
{
	private string filename ;
	private string url ;
	private int tag ;
	
	public AdData()
	{
		
	}
	
	public string FileName
	{
		get{ return( filename ) ;}
		set{ filename = value ;}
	}
	public string OpenURL
	{
		get{ return( url ) ;}
		set{ url = value ;}
	}
	
	public int Tag
	{
		get{ return( tag ) ;}
		set{ tag = value ;}
	}
	
	public override string ToString ()
	{
		return string.Format ("[AdData: FileName={0}, OpenURL={1}, Tag={2}]",
				 FileName, OpenURL, Tag );
	}
}


public class AdManager
{
	private int interval ;
	private Dictionary<string, AdData> dicDatas ;
	
	public AdManager()
	{
		// Interval stays at 3 unless LoadData reads it from the file.
		interval = 3 ;
		dicDatas = new Dictionary<string, AdData>() ;
	}
	
	public int Interval
	{
		get{ return( interval ) ;}
		set{ interval = value ;}
	}

	public void AddData(AdData data)
	{
		// A null data is ignored, but a null FileName makes the dictionary lookup throw.
		if(data == null)
			return ;

		if(! dicDatas.ContainsKey(data.FileName))
		{
			dicDatas.Add(data.FileName, data) ;
		}
		else
		{
			AdData oridata = dicDatas[data.FileName] ;
			// Only a strictly higher Tag replaces the stored entry: with stored Tag 2, a new Tag 2
			// is dropped and a new Tag 5 wins.
			if(data.Tag > oridata.Tag)
			{
				dicDatas[data.FileName] = data ;
			}
		}
	}
	
	public void RemoveData(string filename)
	{
		dicDatas.Remove(filename) ;
	}
	
	public AdData GetData(string filename)
	{
		// An unknown name gives null instead of throwing, and CompareTo relies on that.
		if(! dicDatas.ContainsKey(filename))
			return(null) ;

		return(dicDatas[filename]) ;
	}
	
	public void LoadData(string xmlfilename)
	{
		// A missing file leaves Interval and the entries unchanged.
		if(! File.Exists(xmlfilename))
			return ;
		
		XmlDocument doc = new XmlDocument() ;
		doc.XmlResolver = null ;
		doc.Load(xmlfilename) ;
		XmlNode root = doc.SelectSingleNode("FanShuDaZhan") ;
		// The root element must exist under this name, or root is null and this line throws.
		// GetAttribute gives an empty string for a missing attribute, so a missing Internal or Tag
		// makes int.Parse throw.
		interval = int.Parse((root as XmlElement).GetAttribute("Internal")) ;
		XmlNodeList adnodes = root.ChildNodes ;
		// Entries merge into what is already held, because nothing is cleared first. Every child
		// must be an element, because the cast throws on a text or comment node.
		foreach(XmlNode node in adnodes)
		{
			AdData newdata = new AdData() ;
			XmlElement element = (XmlElement)node ;
			newdata.FileName = element.GetAttribute("Name") ;
			newdata.Tag = int.Parse(element.GetAttribute("Tag")) ;
			newdata.OpenURL = element.GetAttribute("Url") ;
			AddData(newdata) ;
		}
	}
	
	/// <summary>
	/// Lists files that are missing from the ad folder, absent from oriManager, or have a higher
	/// Tag here than in oriManager.
	/// </summary>
	public void CompareTo(AdManager oriManager, ref List<string> lstFiles)
	{
		if(oriManager == null || lstFiles == null)
			return ;
		
		// Results are appended to lstFiles without clearing it. Example: Tag 3 here and Tag 2 in
		// oriManager lists the file, while equal Tags do not.
		foreach(KeyValuePair<string, AdData> pair in dicDatas)
		{
			if(! File.Exists(AdHelper.AdFolder+"/"+pair.Key))
			{
				lstFiles.Add(pair.Key) ;
			}
			else
			{
				AdData oriData = oriManager.GetData(pair.Key) ;
				if(oriData == null)
				{
					lstFiles.Add(pair.Key) ;
				}
				else if(oriData.Tag < pair.Value.Tag)
				{
					lstFiles.Add(pair.Key) ;
				}
			}
		}
	}
	
	public void GetAllFiles(ref ArrayList lstFiles, ref ArrayList lstUrl)
	{
		// Both lists get one item per entry in the same order, so index n of lstUrl is the URL for
		// file n.
		foreach(KeyValuePair<string, AdData> pair in dicDatas)
		{
			lstFiles.Add(pair.Key) ;
			lstUrl.Add(pair.Value.OpenURL) ;
		}
	}
}
