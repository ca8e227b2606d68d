/*
 * Holds the airframe catalogue, parsed from a JSON array, in a static list, and the owned
 * airframes in a per-instance list. InitJSON is a coroutine that fills the catalogue and reports
 * progress through LoadingRate. LoadingRate ends at 10 on success, or -10 when the text is not a
 * JSON array. Lookups and ownership checks scan the lists linearly by airFrameId. AddPlane puts a
 * catalogue entry into the owned list and can save through ShootUpUserData. GetInstance lazily
 * creates the singleton; the constructor registers it and the finalizer clears it.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

public class PlaneManager {

	/// <summary>
	/// One airframe row. The constructor zeroes fullBullet and leaves BulletLevel at 0.
	/// </summary>
	public class PlaneData{
		public int airFrameId = 1;
		public string airFrameName = string.Empty;
		public string airFrameText = string.Empty;
		public string effectText = string.Empty;
		public int effectId;
		public int effectValue_1;
		public int effectValue_2;
		public int unLock;
		public int unLockValue;
		public int fullBullet;
		public int BulletLevel;

		/// <summary>
		/// Every parameter has a default, so the airFrameId initializer of 1 is always overwritten;
		/// new PlaneData() gives id 0.
		/// </summary>
		public PlaneData( int airFrameId = 0, string airFrameName = "", string airFrameText = "", string effectText = "",
		                 int effectId = 0, int effectValue_1 = 0, int effectValue_2 = 0, int unLock = 0, int unLockValue = 0 )
		{
			this.airFrameId = airFrameId;
			this.airFrameName = airFrameName;
			this.airFrameText = airFrameText;
			this.effectText = effectText;
			this.effectId = effectId;
			this.effectValue_1 = effectValue_1;
			this.effectValue_2 = effectValue_2;
			this.unLock = unLock;
			this.unLockValue = unLockValue;
			this.fullBullet = 0;
		}
	}
	
	public static PlaneData[] planeids = new PlaneData[]{};
	/// <summary>
	/// Holds references to catalogue entries. Nothing blocks duplicates: adding an owned id twice
	/// stores it twice.
	/// </summary>
	public List<PlaneData> haveAirFrameList = new List<PlaneData>();
	public static List<PlaneData> airFrameList = new List<PlaneData>();
	
	public static PlaneManager Instance = null;
	
	public float LoadingRate;
	
	private PlaneManager(){
		Instance = this;
	}
	
	public IEnumerator InitJSON( string jsonstring ){
		// Clearing first makes a second call replace the catalogue rather than append to it.
		airFrameList.Clear();
		
		IList jsonArray = Json.Deserialize( jsonstring ) as IList;
		
		if( jsonArray != null ){
			foreach( IDictionary kvp in jsonArray ){
				
				// MiniJSON yields integers as long, so each number is unboxed as long and then
				// narrowed to int. A missing key or a value of another type throws here.
				long airframe_id		  = (long)kvp["airframe_id"];
                string s_name             = (string)kvp["name"];
                string s_description      = (string)kvp["description"];
                string s_effect_description = (string)kvp["effect_description"];
				long s_effect			  = (long)kvp["effect"];
				long s_effect_value1      = (long)kvp["effect_value1"];
                long s_effect_value2      = (long)kvp["effect_value2"];
                long s_unlock             = (long)kvp["unlock"];
                long s_unlock_value       = (long)kvp["unlock_value"];


				
				if( s_name!=null && s_description!=null && s_description!=null && s_effect_description!=null){
					airFrameList.Add( new PlaneData( (int)airframe_id,
					                 s_name,
					                 s_description,
					                 s_effect_description,
					                 (int)s_effect,
				                     (int)s_effect_value1,
					                 (int)s_effect_value2,
					                 (int)s_unlock,
				                     (int)s_unlock_value) );
	             	// Yields a frame after every 11 rows; the rate is the share of the array loaded.
	             	if( airFrameList.Count % 11 == 0 ){
						// With 22 rows, the rate is 0.5 after the 11th row and 1 after the 22nd.
						this.LoadingRate = (float)airFrameList.Count / (float)jsonArray.Count;
						Debug.Log ( "LoadingRate = " + this.LoadingRate.ToString() );
						yield return true;
					}
				}
			}
			
			// 10 marks completion, outside any 0 to 1 fraction.
			this.LoadingRate = 10f;
		}else{
			this.LoadingRate = -10f;
		}
	}
	
	
	
	
	/// <summary>
	/// Returns the existing instance, or constructs one whose constructor stores itself in
	/// Instance.
	/// </summary>
	public static PlaneManager GetInstance(){
		
		if( Instance==null ){
			return new PlaneManager();
		}else{
			return Instance;	
		}
	}
	
	
	public static Sprite LoadPlaneSprite( int id )
	{
		// Id 7 loads "Sprite/Plane/007"; the result is null if no sprite is at that path.
		return Resources.Load<Sprite>("Sprite/Plane/" + id.ToString("D3") );
	}


	public PlaneData getPlaneDateAtId( int id ){
		foreach( PlaneData p in airFrameList ){
			if ( p.airFrameId == id ) {
				return p;	
			}
		}
		// An unknown id gives a blank PlaneData with id 1 and empty texts, not a catalogue entry.
		return new PlaneData( 1 );
	}
	
	public void AddPlane( int planeId, bool Save = false ){
		PlaneData save = null;
		
		// An id absent from the catalogue adds nothing, but Save still triggers a save.
		foreach( PlaneData p in airFrameList ){
			if ( p.airFrameId == planeId ){
				save = p;
				break;	
			}
		}
		
		if( save != null ){
			haveAirFrameList.Add(save);	
		}
		
		if( Save ){
			ShootUpUserData.Instance.SaveHavePlanes();
		}
		
		
	}
	
	public  bool isHavePlane( int planeId ){
		foreach( PlaneData p in haveAirFrameList ){
			if ( p.airFrameId == planeId ) {
				return true;	
			}
		}
		return false;
	}
	
	/// <summary>
	/// Clears the static reference only if it still points to this object.
	/// </summary>
	~PlaneManager(){
		if( Instance == this ){
			Instance = null;	
		}
	}


}
