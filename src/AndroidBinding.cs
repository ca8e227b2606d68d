/*
 * Reports whether an Android package is installed by asking the activity's PackageManager for all
 * installed applications and comparing each entry's packageName with the given name.
 * CheckInstalledPackage walks the list by index and hands each lookup to GetPackageName, which
 * returns an empty string on any failure so that entry is skipped. Both methods attach the current
 * thread to JNI and wrap their work in PushLocalFrame/PopLocalFrame, so Java local references made
 * inside are released.
 */
using UnityEngine;

public static class AndroidBinding
{
	/// インストール済みパッケージ一覧から対象のパッケージを取得する
	private static string GetPackageName( AndroidJavaObject joApplicationInfoList, int index )
	{
		string packegeName = string.Empty;

		// スレッドアタッチ
		AndroidJNI.AttachCurrentThread();
				
		// This frame sits inside the caller's frame and is popped for every entry, so references
		// from a long list do not pile up.
		AndroidJNI.PushLocalFrame( 0 );
												
		try
		{
			using ( AndroidJavaObject joApplicationInfo = joApplicationInfoList.Call< AndroidJavaObject >( "get", index ) )
			{
				packegeName = joApplicationInfo.Get<string>( "packageName" );
			}
		}
		catch ( System.Exception )
		{
				// An empty result tells the caller to skip this entry.
				return string.Empty;
		}
		finally
		{
				AndroidJNI.PopLocalFrame( System.IntPtr.Zero );
		}


		return packegeName;
	}

	/// パッケージがインストールされているかどうかを返す
	public static bool CheckInstalledPackage( AndroidJavaObject currentActivity, string packageName )
	{
		// 戻り値：パッケージがインストールされて「いる」ならbTrue
		bool bTrue = false;
		
		// スレッドアタッチ
		AndroidJNI.AttachCurrentThread();
		
		AndroidJNI.PushLocalFrame( 0 );
		
		try
		{
			using ( AndroidJavaObject joPackageManager = currentActivity.Call<AndroidJavaObject>( "getPackageManager" ) )
			{
				// インストール済みパッケージ一覧を取得
				using (AndroidJavaObject joApplicationInfoList = joPackageManager.Call<AndroidJavaObject>("getInstalledApplications", 0))
				{
					int nCount = joApplicationInfoList.Call< int >( "size" );
					for ( int i = 0; i < nCount; ++i )
					{
						string resultName = GetPackageName( joApplicationInfoList, i );
						if ( string.IsNullOrEmpty( resultName ) )
						{
							continue;
						}
						
						// パッケージ名による比較
						if( packageName.Equals( resultName ) )
						{
							bTrue = true;
							break;
						}
					}
				}
			}
		}
		catch ( System.Exception ex )
		{
			// Any JNI failure is only logged, and false is returned unless a match was already
			// found.
			Debug.Log( ex.Message );
		}
		finally
		{
			AndroidJNI.PopLocalFrame( System.IntPtr.Zero );
		}
		
		return bTrue;
	}
}
