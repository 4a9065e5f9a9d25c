/*
 * Runs the startup loading screen. In release builds it first checks that the expansion file is
 * present, fetching and loading it when needed; debug builds go straight to loading. Once isUpdate
 * is set, Update animates the NOW LOADING dots and, after a short wait, starts an asynchronous
 * load of PortalTitle a single time. Any failure shows a dialog that quits the app.
 */
using UnityEngine;
using System.Collections;

public class InitialSceneManager : MonoBehaviour
{
	private bool isLoaded = false;
	public UILabel loadingLabel; 
	private int loadingLabelIndex = 0;
	private int loadingLabelCounter = 0;
	bool isUpdate = false;
	private string expansionPath;
	
	/// <summary>
	/// After wait reaches zero, one frame clears isWait and the next frame starts Change, and
	/// isLoaded keeps that to a single start.
	/// </summary>
	private bool isWait = true;
	private float wait = 0.3f;

	void Start ()
	{
		isUpdate = false;
		
		if (! Debug.isDebugBuild) {
			
			expansionPath = GooglePlayDownloader.GetExpansionFilePath ();
			
			if (expansionPath == null) {
				
				DialogManagerPlugin.Instance.ShowSubmitDialog ("ストレージ容量が足りないです", (result) => {
					
					Application.Quit ();
				});
				
			} else {
				
				string mainPath = GooglePlayDownloader.GetMainOBBPath (expansionPath);
				
				if (mainPath == null) {
					GooglePlayDownloader.FetchOBB ();
					StartCoroutine (loadLevel ());
				} else {
					
					isUpdate = true;
				}
			}
		} else {
			
			isUpdate = true;
		}
	}



	protected IEnumerator loadLevel() {
		
		string mainPath;
		
		// Polls every 0.5 seconds until the main OBB path appears after FetchOBB.
		do {
			yield return new WaitForSeconds (0.5f);
			
			mainPath = GooglePlayDownloader.GetMainOBBPath (expansionPath);
		} while (mainPath == null);
		
		if (! downloadStarted) {
			downloadStarted = true;
			
			string uri = "file://" + mainPath;
						
			WWW www = WWW.LoadFromCacheOrDownload (uri, 0);
			yield return www;

			if( www.error != null )
			{
				DialogManagerPlugin.Instance.ShowSubmitDialog ("ダウンロード失敗しました", (result) => {
					
					Application.Quit ();
				});
			}
			else
			{
				isUpdate = true;
			}
		}
	}
	
	private bool downloadStarted = false;




	void Update()
	{
		if( isUpdate == true )
		{		
			//表示更新
			if( ++this.loadingLabelCounter >= 5 ){
				this.loadingLabelCounter = 0;
				
				this.loadingLabelIndex++;
				
				if( this.loadingLabelIndex > 3 ){
					this.loadingLabelIndex = 0;
				}
			}
			
			string o = string.Empty;
			
			for( int i = 0; i < this.loadingLabelIndex; i++ ){
				o = o + ".";
			}
			
			this.loadingLabel.text = "NOW LOADING" + o;

			wait -= Time.deltaTime;
			if( wait <= 0.0f )
			{
				if( isWait == true )
				{
					isWait = false;
				}
				else
				{
					if( isLoaded == false )
					{
						isLoaded = true;
						StartCoroutine( Change() );
					}
				}
			}
		}
	}



	private IEnumerator Change()
	{
		Application.LoadLevelAsync("PortalTitle" );
		yield return null;
	}
}
