/*
 * Keeps a cached list of the maker's other games for cross-promotion, with a banner picture and an
 * icon per game stored as PNG text in PlayerPrefs. Start first rebuilds the list from the last
 * saved config so pictures can show offline, then downloads the current config. When that download
 * succeeds, CheckAdPics rebuilds the list and fetches each picture or icon that is not already
 * cached. The item, picture, icon and version arrays always share one length and are indexed by
 * list position, so callers pass that position back into the getters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class HouseAdManager : MonoBehaviour
{
	/// <summary>
	/// When true, the method bodies write their detailed Debug.Log output; the popup check logs
	/// whatever its value.
	/// </summary>
	public bool logFlag;

	public const string HOUSE_AD_CONFIG_URL= "https://cdn.example/houseads/HouseAd.json";
	public const string HOUSE_AD_PIC_URL_PREFIX= "https://cdn.example/houseads/";


	/// <summary>
	/// PlayerPrefs key holding the last config body downloaded with a 200 response, reused at the
	/// next Start before the network answers.
	/// </summary>
	public const string HOUSE_AD_CONFIG_JSON= "HouseAdConfigJsonString";
	string configJsonString;



	/// <summary>
	/// PlayerPrefs key prefixes: the game name is appended, so each game gets its own picture,
	/// icon, size and version entries.
	/// </summary>
	public const string HOUSE_AD_PIC_TEXTURE= "HouseAdPic";
	public const string HOUSE_AD_PIC_TEXTURE_WIDTH= "HouseAdPicWidth";
	public const string HOUSE_AD_PIC_TEXTURE_HEIGHT= "HouseAdPicHeight";

	public const string HOUSE_AD_ICON_TEXTURE= "HouseAdIcon";
	public const string HOUSE_AD_ICON_TEXTURE_WIDTH= "HouseAdIconWidth";
	public const string HOUSE_AD_ICON_TEXTURE_HEIGHT= "HouseAdIconHeight";



	public const string HOUSE_AD_PIC_TEXTURE_VERSION= "HouseAdPicVersion";

	const string MY_AD_LOG= "HouseAd";


	/// <summary>
	/// Parallel arrays indexed by list position; a null texture or a version of 0 marks a picture
	/// that may not be shown.
	/// </summary>
	HouseAdItem[] adItems;
	Texture2D[] adTexturesPic;
	Texture2D[] adTexturesIcon;
	int[] adTextureVersion;





	/// <summary>
	/// Lowest player stage at which house ads may appear; with the default 2, stage 1 shows nothing
	/// and stage 2 and up qualify.
	/// </summary>
	public int showHouseAdLevel= 2;



	/// <summary>
	/// Matched against each item's GameName so that this game never promotes itself.
	/// </summary>
	public string thisGameName= "Legend Jewels";
	static HouseAdManager _instance;
	/// <summary>
	/// _instance is set here, so GetInstance returns null until this Start has run.
	/// </summary>
	void Start () 
	{
		// The cached config is loaded and parsed before the download starts, so pictures cached
		// earlier are usable at once.
		_instance= this;

		configJsonString= PlayerPrefs.GetString( HOUSE_AD_CONFIG_JSON, string.Empty );
		if( logFlag )
			Debug.Log( "HouseAdManager  Start  configJsonString=" + configJsonString );

		ReadRecords();
		StartCoroutine(GetHouseAdConfig());
	}


	bool _displayPopupFlag;
	/// <summary>
	/// Runs at most once per instance and only from showHouseAdLevel on; the window needs at least
	/// two usable pictures.
	/// </summary>
	public void CheckHouseAdWindowPop()
	{
		Debug.Log( "CheckHouseAdWindowPop  enter" );
		if( UserManager.GetInstance().Stage < showHouseAdLevel ) 
			return;
		Debug.Log( "CheckHouseAdWindowPop  enter  1" );

		if( _displayPopupFlag )
			return;
		Debug.Log( "CheckHouseAdWindowPop  enter  2" );

		// The flag is set before the picture count is checked, so a call that finds fewer than two
		// pictures also blocks every later call.
		_displayPopupFlag= true;
		Debug.Log( "CheckHouseAdWindowPop  GetHouseAdPicNumber()=" + GetHouseAdPicNumber() );
		if( GetHouseAdPicNumber() >= 2 )
			MessageWindow.GetInstance().ShowHouseAdWindow();
	}

	public bool ShouldShowHouseAd()
	{
		if( UserManager.GetInstance().Stage < showHouseAdLevel ) 
			return false;

		return true;
	}


	/// <summary>
	/// Blanks the saved config and the picture and icon strings for four fixed game names only;
	/// saved versions and sizes stay, and blanked strings read back as missing.
	/// </summary>
	void ResetRecords()
	{
		PlayerPrefs.SetString( HOUSE_AD_CONFIG_JSON, string.Empty );
		PlayerPrefs.SetString( HOUSE_AD_PIC_TEXTURE + "Legend Jewels", string.Empty );
		PlayerPrefs.SetString( HOUSE_AD_PIC_TEXTURE + "Gem Quest", string.Empty );
		PlayerPrefs.SetString( HOUSE_AD_PIC_TEXTURE + "Gem Quest 2", string.Empty );
		PlayerPrefs.SetString( HOUSE_AD_PIC_TEXTURE + "Dots Splash", string.Empty );


		PlayerPrefs.SetString( HOUSE_AD_ICON_TEXTURE + "Legend Jewels", string.Empty );
		PlayerPrefs.SetString( HOUSE_AD_ICON_TEXTURE + "Gem Quest", string.Empty );
		PlayerPrefs.SetString( HOUSE_AD_ICON_TEXTURE + "Gem Quest 2", string.Empty );
		PlayerPrefs.SetString( HOUSE_AD_ICON_TEXTURE + "Dots Splash", string.Empty );

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Builds the list from the cached config alone and keeps only cached textures that pass size
	/// and version checks; nothing is downloaded here.
	/// </summary>
	void ReadRecords()
	{
		if( configJsonString == null )
			return;
		
		try
		{
			// The JsonHelper result is used only for its element count and as a parse check; a
			// parse error or a null result leaves the arrays as they were.
			adItems = JsonHelper.getJsonArray< HouseAdItem >( configJsonString );
		}
		catch( Exception ee )
		{
			if( logFlag )
				Debug.Log( "ReadRecords  Exception =" + ee.ToString() );
			return;
		}
		if( adItems == null )
		{
			if( logFlag )
				Debug.Log( "ReadRecords  Aditems is null" );
			return;
		}
		
		int length= adItems.Length;
		adItems= new HouseAdItem[ length ];
		adTexturesPic= new Texture2D[ length ];
		adTexturesIcon= new Texture2D[ length ];
		adTextureVersion= new int[ length ];
		
		// Fields are read by position in each JSON element: name, picture URL, picture version,
		// Google package, iTunes id, so the config must keep this order.
		JSONObject adItemParent= new JSONObject(configJsonString);
		for( int i= 0; i < length; i++ )
		{
			adItems[i]= new HouseAdItem();
			JSONObject node= adItemParent.list[i];

			JSONObject gameName= node.list[ 0 ];
			JSONObject picUrl= node.list[ 1 ];
			JSONObject picVersion= node.list[ 2 ];
			JSONObject googlePackageId= node.list[ 3 ];
			JSONObject iTunesId= node.list[ 4 ];

			adItems[i].GameName= gameName.str;
			adItems[i].PicUrl= picUrl.str;
			adItems[i].PicVersion= (int)picVersion.n;
			// Icon URL is the picture URL up to its first '.' plus "-icon.png": "gemquest.png"
			// gives "gemquest-icon.png" and "a.b.png" gives "a-icon.png"; the picture URL must
			// contain a '.'.
			adItems[i].IconUrl= adItems[i].PicUrl.Substring( 0, adItems[i].PicUrl.IndexOf( '.' ) ) + "-icon.png";
			adItems[i].GooglePackage= googlePackageId.str;
			adItems[i].iTunesId= iTunesId.str;
			if( logFlag )
				Debug.Log( "icon url=" + adItems[i].IconUrl );

		}


		if( logFlag )
			Debug.Log( "ReadRecords  Aditems.count =" + adItems.Length );

		for( int i= 0; i < adItems.Length; i++ )
		{
			adTexturesPic[i]= GetPicFromRecord( adItems[i].GameName );
			adTexturesIcon[i]= GetIconFromRecord( adItems[i].GameName );
			adTextureVersion[i]= PlayerPrefs.GetInt( HOUSE_AD_PIC_TEXTURE_VERSION + adItems[i].GameName, 0 );

			// A cached picture counts only with a saved version above 0 and both sides above 100
			// pixels; a 100x200 picture passes GetPicFromRecord's below-100 test but is dropped
			// here.
			if(  adTexturesPic[i] == null || adTextureVersion[i] <= 0 
				|| adTexturesPic[i].width <= 100 || adTexturesPic[i].height <= 100 )
			{
				adTexturesPic[i]= null;
				adTextureVersion[i]= 0;
			}

			if(  adTexturesIcon[i] == null 
				|| adTexturesIcon[i].width <= 100 || adTexturesIcon[i].height <= 100 )
			{
				adTexturesIcon[i]= null;
			}
		}
	}



	/// <summary>
	/// Requires the list to be built. Scans every position once, starting at a random one and
	/// wrapping: with 4 items and begin 2 the order is 2, 3, 0, 1. Returns the first usable picture
	/// that is not in exceptIndex and not this game's own. If none qualifies, adIndex is -1 and the
	/// result is null.
	/// </summary>
	public Texture2D GetHouseAdTextureExcept( int[] exceptIndex, out int adIndex )
	{
		int begin= UnityEngine.Random.Range( 0, adItems.Length );
		
		for( int k= 0; k < adItems.Length; k++ )
		{
			int index= ( k + begin ) % adItems.Length;
			
			int j= 0;
			for( ; j < exceptIndex.Length; j++ )
			{
				if( exceptIndex[j] == index )
					break;
			}
			
			if( j >= exceptIndex.Length
				&& adTexturesPic[index] != null && adTextureVersion[index] > 0
				&& ! adItems[ index ].GameName.Equals( thisGameName )
				)
			{
				adIndex= index;
				return adTexturesPic[ index ];
			}
			
		}
		
		adIndex= -1;
		return null;
	}

	/// <summary>
	/// Out-of-range positions, including the -1 from GetHouseAdTextureExcept, give an empty string
	/// instead of throwing.
	/// </summary>
	public string GetHouseAdAndroidPackageId( int index )
	{
		if( index < 0 || index >= adItems.Length )
			return string.Empty;

		return adItems[ index ].GooglePackage;
	}

	public string GetHouseAdiTunesId( int index )
	{
		if( index < 0 || index >= adItems.Length )
			return string.Empty;
		
		return adItems[ index ].iTunesId;
	}


	public string GetHouseAdGameName( int index )
	{
		if( index < 0 || index >= adItems.Length )
			return string.Empty;

		return adItems[ index ].GameName;
	}


	/// <summary>
	/// Counts usable pictures, including this game's own, and returns 0 before any list has been
	/// built.
	/// </summary>
	public int GetHouseAdPicNumber()
	{
		int number= 0;
		if( adTexturesPic == null || adTextureVersion == null )
			return number;

		for( int i= 0; i < adTexturesPic.Length; i ++ )
		{
			if( adTexturesPic[i] != null && adTextureVersion[i] > 0 )
				number++;
		}

		return number;
	}




	public static HouseAdManager GetInstance()
	{
		return _instance;
	}




	/// <summary>
	/// Fetches the remote config. A network error or a non-200 reply changes nothing, so the cached
	/// list stays in use.
	/// </summary>
	private IEnumerator GetHouseAdConfig()
	{
		UnityWebRequest wwwDataConfig = UnityWebRequest.Get( HOUSE_AD_CONFIG_URL );

		yield return wwwDataConfig.Send();
		if( wwwDataConfig.isNetworkError )
		{
			if( logFlag )
				Debug.Log( MY_AD_LOG + "  !!!!!!!! www get house ad config error:" + wwwDataConfig.error );
		}
		else if( wwwDataConfig.responseCode == 200 )
		{
			string configJson= wwwDataConfig.downloadHandler.text.Trim();
			if( logFlag )
				Debug.Log( MY_AD_LOG + "  !!!!!!!! www get house ad config =" + configJson );

			// Storage is written only when the trimmed body differs from the cached one.
			if( ! configJson.Equals( configJsonString ) )
			{
				PlayerPrefs.SetString( HOUSE_AD_CONFIG_JSON, configJson );
				PlayerPrefs.Save();

				configJsonString= configJson;
			}
			// Runs on every 200 reply, even when the config is unchanged, so pictures that failed
			// to download earlier are retried.
			CheckAdPics();

		}
		wwwDataConfig.Dispose();

	}






	/// <summary>
	/// Rebuilds the list from the current config the same way ReadRecords does, then starts a
	/// picture and an icon fetch for every item. The fresh arrays start empty and each fetch fills
	/// in its own position.
	/// </summary>
	void CheckAdPics()
	{
		if( configJsonString == null )
			return;
		try
		{
			adItems = JsonHelper.getJsonArray< HouseAdItem >( configJsonString );
		}
		catch( Exception ee )
		{
			if( logFlag )
				Debug.Log( "CheckAdPics  Exception =" + ee.ToString() );
			return;
		}
		if( adItems == null )
		{
			if( logFlag )
				Debug.Log( "CheckAdPics  Aditems is null" );
			return;
		}
		
		int length= adItems.Length;
		adItems= new HouseAdItem[ length ];
		adTexturesPic= new Texture2D[ length ];
		adTextureVersion= new int[ length ];
		adTexturesIcon= new Texture2D[ length ];

		
		JSONObject adItemParent= new JSONObject(configJsonString);
		for( int i= 0; i < length; i++ )
		{
			adItems[i]= new HouseAdItem();
			JSONObject node= adItemParent.list[i];
			
			JSONObject gameName= node.list[ 0 ];
			JSONObject picUrl= node.list[ 1 ];
			JSONObject picVersion= node.list[ 2 ];
			JSONObject googlePackageId= node.list[ 3 ];
			JSONObject iTunesId= node.list[ 4 ];
			
			adItems[i].GameName= gameName.str;
			adItems[i].PicUrl= picUrl.str;
			adItems[i].PicVersion= (int)picVersion.n;
			adItems[i].IconUrl= adItems[i].PicUrl.Substring( 0, adItems[i].PicUrl.IndexOf( '.' ) ) + "-icon.png";
			adItems[i].GooglePackage= googlePackageId.str;
			adItems[i].iTunesId= iTunesId.str;
			
		}
		
		
		if( logFlag )
			Debug.Log( "CheckAdPics  Aditems.count =" + adItems.Length );
		
		for( int i= 0; i < adItems.Length; i++ )
		{
			if( logFlag )
			{
				Debug.Log( "Ad[].GameName=" + adItems[i].GameName );
				Debug.Log( "Ad[].PicUrl=" + adItems[i].PicUrl );
				Debug.Log( "Ad[].PicVersion=" + adItems[i].PicVersion );
				Debug.Log( "Ad[].GooglePackage=" + adItems[i].GooglePackage );
				Debug.Log( "Ad[].iTunesId=" + adItems[i].iTunesId );
			}
			// Picture and icon paths in the config are relative and are joined to the shared URL
			// prefix.
			GetAdPicByUrl( adItems[i].GameName, HOUSE_AD_PIC_URL_PREFIX + adItems[i].PicUrl, adItems[i].PicVersion, i );
			GetAdIconByUrl( adItems[i].GameName, HOUSE_AD_PIC_URL_PREFIX + adItems[i].IconUrl, i );
		}
		
	}

	/// <summary>
	/// Uses the cached picture only when one exists and its saved version equals the config
	/// version. With saved version 3 and config version 4, for example, it downloads again.
	/// </summary>
	void GetAdPicByUrl( string gameName, string picUrl, int picVersion, int index )
	{
		if( logFlag )
		{
			Debug.Log( "GetAdPicByUrl ==============    gameName=" + gameName );
			Debug.Log( "GetAdPicByUrl ==============    picUrl=" + picUrl );
		}

		adTexturesPic[index]= GetPicFromRecord( gameName );
		adTextureVersion[index]= PlayerPrefs.GetInt( HOUSE_AD_PIC_TEXTURE_VERSION + gameName, 0 );
		if( adTexturesPic[index] != null && adTextureVersion[index] == picVersion )
		{
			if( logFlag )
				Debug.Log( "GetAdPicByUrl    already have this texture." );
			return;
		}
		
		StartCoroutine( GetAdPicByUrlCo( gameName, picUrl, picVersion, index ) );
	}

	/// <summary>
	/// Runs a few frames later and writes to position index of the arrays in use when it finishes.
	/// </summary>
	private IEnumerator GetAdPicByUrlCo( string gameName, string picUrl, int picVersion, int index )
	{
		if( logFlag )
			Debug.Log( "GetAdPicByUrlCo   gameName=" + gameName );

		UnityWebRequest www = UnityWebRequestTexture.GetTexture( picUrl );
		yield return www.Send();
		
		if( www.isNetworkError )
		{
			if( logFlag )
				Debug.Log( "GetAdPicByUrlCo  www error == " + www.error );
		}
		else if( www.responseCode == 200 )
		{
			// LoadImage resizes the 400x200 starting texture to the decoded image's size.
			adTexturesPic[index]= new Texture2D( 400, 200 );
			adTexturesPic[index].wrapMode= TextureWrapMode.Clamp;
			adTexturesPic[index].LoadImage( www.downloadHandler.data );
			
			// The new version is saved before the image, so the stored version can be ahead of the
			// stored picture until SavePicToRecord finishes.
			adTextureVersion[index]= picVersion;
			PlayerPrefs.SetInt( HOUSE_AD_PIC_TEXTURE_VERSION + gameName, picVersion );
			PlayerPrefs.Save();


			SavePicToRecord( gameName, adTexturesPic[index] );
			
			if( logFlag )
				Debug.Log( "GetAdPicByUrlCo ==============   OK" );
			
		}
		www.Dispose();
	}


	/// <summary>
	/// Icons have no version: any cached icon that GetIconFromRecord returns is kept, and a
	/// download happens only when none is cached.
	/// </summary>
	void GetAdIconByUrl( string gameName, string picUrl, int index )
	{
		if( logFlag )
		{
			Debug.Log( "GetAdIconByUrl ==============    gameName=" + gameName );
			Debug.Log( "GetAdIconByUrl ==============    picUrl=" + picUrl );
		}
		
		adTexturesIcon[index]= GetIconFromRecord( gameName );
		if( adTexturesIcon[index] != null )
		{
			if( logFlag )
				Debug.Log( "GetAdIconByUrl    already have this icon." );
			return;
		}
		
		StartCoroutine( GetAdIconByUrlCo( gameName, picUrl, index ) );
	}
	
	private IEnumerator GetAdIconByUrlCo( string gameName, string picUrl, int index )
	{
		if( logFlag )
			Debug.Log( "GetAdIconByUrlCo   gameName=" + gameName );
		
		UnityWebRequest www = UnityWebRequestTexture.GetTexture( picUrl );
		yield return www.Send();
		
		if( www.isNetworkError )
		{
			if( logFlag )
				Debug.Log( "GetAdPicByUrlCo  www error == " + www.error );
		}
		else if( www.responseCode == 200 )
		{
			adTexturesIcon[index]= new Texture2D( 400, 200 );
			adTexturesIcon[index].wrapMode= TextureWrapMode.Clamp;
			adTexturesIcon[index].LoadImage( www.downloadHandler.data );
			
			
			SaveIconToRecord( gameName, adTexturesIcon[index] );
			
			if( logFlag )
				Debug.Log( "GetAdIconByUrlCo ==============   OK" );
			
		}
		www.Dispose();
	}





	/// <summary>
	/// Stores the texture re-encoded as PNG, as Base64 text under the game's key, with its width
	/// and height in separate int entries.
	/// </summary>
	public void SavePicToRecord( string gameName, Texture2D texture )
	{
		if( logFlag )
			Debug.Log("SavePicToRecord  enter");
		
		byte[] bytes= texture.EncodeToPNG();

		string s = Convert.ToBase64String(bytes);

		if( logFlag )
			Debug.Log("SavePicToRecord  SaveProfile length=" + s.Length   );
		
		PlayerPrefs.SetString( HOUSE_AD_PIC_TEXTURE + gameName, s );
		PlayerPrefs.SetInt( HOUSE_AD_PIC_TEXTURE_WIDTH + gameName, texture.width );
		PlayerPrefs.SetInt( HOUSE_AD_PIC_TEXTURE_HEIGHT + gameName, texture.height );
		if( logFlag )
			Debug.Log( "SavePicToRecord  SaveProfile width=" +  texture.width );
		if( logFlag ) 
			Debug.Log( "SavePicToRecord  SaveProfile width=" +  texture.height );
		
		PlayerPrefs.Save();
		
	}
	
	/// <summary>
	/// Returns null when no text is stored or when the stored width or height is below 100. The
	/// texture is created at the stored size, and LoadImage then gives it the decoded image's real
	/// size.
	/// </summary>
	public Texture2D GetPicFromRecord( string gameName )
	{
		string s= PlayerPrefs.GetString( HOUSE_AD_PIC_TEXTURE + gameName, null );
		if( s == null || s.Equals( string.Empty ) )
		{
			return null;
		}

		int textureWidth= PlayerPrefs.GetInt( HOUSE_AD_PIC_TEXTURE_WIDTH + gameName );
		int textureHeight= PlayerPrefs.GetInt( HOUSE_AD_PIC_TEXTURE_HEIGHT + gameName );
		if( logFlag )
			Debug.Log( "[" + gameName + "] texture width=" + textureWidth + " and height=" + textureHeight );
		if( textureWidth < 100 || textureHeight < 100 )
			return null;

		byte[] bytes= Convert.FromBase64String (s);
		Texture2D texture= new Texture2D( textureWidth, textureHeight );
		texture.LoadImage (bytes);

		return texture;
	}



	/// <summary>
	/// Writes the icon in the same PNG and Base64 form used for pictures, under the icon key
	/// prefix.
	/// </summary>
	public void SaveIconToRecord( string gameName, Texture2D texture )
	{
		if( logFlag )
			Debug.Log("SaveIconToRecord  enter");
		
		byte[] bytes= texture.EncodeToPNG();

		string s = Convert.ToBase64String(bytes);

		if( logFlag )
			Debug.Log("SaveIconToRecord  SaveProfile length=" + s.Length   );
		
		PlayerPrefs.SetString( HOUSE_AD_ICON_TEXTURE + gameName, s );
		PlayerPrefs.SetInt( HOUSE_AD_ICON_TEXTURE_WIDTH + gameName, texture.width );
		PlayerPrefs.SetInt( HOUSE_AD_ICON_TEXTURE_HEIGHT + gameName, texture.height );
		if( logFlag )
			Debug.Log( "SaveIconToRecord  SaveProfile width=" +  texture.width );
		if( logFlag )
			Debug.Log( "SaveIconToRecord  SaveProfile width=" +  texture.height );
		
		PlayerPrefs.Save();
		
	}
	
	/// <summary>
	/// Follows the same steps and null cases as GetPicFromRecord, using the icon key prefix.
	/// </summary>
	public Texture2D GetIconFromRecord( string gameName )
	{
		string s= PlayerPrefs.GetString( HOUSE_AD_ICON_TEXTURE + gameName, null );
		if( s == null || s.Equals( string.Empty ) )
		{
			return null;
		}
		
		int textureWidth= PlayerPrefs.GetInt( HOUSE_AD_ICON_TEXTURE_WIDTH + gameName );
		int textureHeight= PlayerPrefs.GetInt( HOUSE_AD_ICON_TEXTURE_HEIGHT + gameName );
		if( logFlag )
			Debug.Log( "[" + gameName + "] texture width=" + textureWidth + " and height=" + textureHeight );
		if( textureWidth < 100 || textureHeight < 100 )
			return null;
		
		byte[] bytes= Convert.FromBase64String (s);
		Texture2D texture= new Texture2D( textureWidth, textureHeight );
		texture.LoadImage (bytes);
		
		return texture;
	}






	void Update () 
	{
	}

}
