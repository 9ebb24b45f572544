/*
 * Persistent singleton that plays music and sound effects through its child AudioSources: the
 * first three play BGM and the next four hold the clips from SEData. Volumes come from
 * GlobalObject's static settings each time a sound starts.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static	SoundManager instance;
	private			AudioSource[]	soundData;				// Soundオブジェクトの配列
	private			int				bgmNum;					// BGMデータ数
	private			int				bgmNowPlaying;			// 現在鳴っているBGM、-1で停止中
	private			int				seNum;					// SEデータ数
	public			AudioClip[]	SEData;

	void Awake () {
		//2つ目以降を削除
		if (instance != null) {
			Destroy(gameObject);
		}
		
		//自分をシングルトンに
		if (instance == null) {
			instance = this;
		}
		DontDestroyOnLoad(gameObject);
		
	}

	void Start () {
		// 子供のAudioSourceを全部取る（この位置はBGM、それより下の位置はSEにしよう）
		soundData		= GetComponentsInChildren<AudioSource>();
		bgmNum = 3;				// 今はとりあえず
		bgmNowPlaying = -1;
		seNum = 4;				// 今はとりあえず
		for( int i = 0; i < seNum; i ++ ){
			soundData[i+bgmNum].clip	= SEData[i];
			soundData[i+bgmNum].volume	= (float)GlobalObject.gSEVolume;
		}
	}


	void Update () {

	}
	

	// BGMを鳴らす
	// 他のがなってたら停止してこののを鳴らす
	public void PlayBGM( int no ){
		if( no < 0 || bgmNum <= no )		return;

		StopBGM();
		bgmNowPlaying	= no;
		// Clamps the shared setting into 0..1 and writes it back before use.
		if( GlobalObject.gBGMVolume < 0 )		GlobalObject.gBGMVolume = 0;
		else if( GlobalObject.gBGMVolume > 1 )	GlobalObject.gBGMVolume = 1;
		soundData[no].volume	= (float)GlobalObject.gBGMVolume;
		soundData[no].Play();
	}
	
	// BGM停止
	public void StopBGM(){

		if( bgmNowPlaying != -1 )
			soundData[bgmNowPlaying].Stop();
		bgmNowPlaying = -1;
	}
	
	// BGMの音量の更新
	public void UpdateBGMVolume(){
		if( bgmNowPlaying != -1 )
			soundData[bgmNowPlaying].volume	= (float)GlobalObject.gBGMVolume;
	}

	// SEを鳴らす
	// 他のがなっていようがお構いなしに鳴り響く
	public void PlaySE( int no ){
		if( no < 0 || seNum <= no )		return;

		int		j	= bgmNum+no;
		soundData[j].volume	= (float)GlobalObject.gSEVolume;
		// PlayOneShot lets repeated effects overlap on the same source instead of restarting it.
		soundData[j].PlayOneShot( soundData[j].clip );
	}


}
