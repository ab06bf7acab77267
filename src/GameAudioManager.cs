/*
 * Keeps one looping background track on loopSource and one voice line at a time on onceSource, and
 * scales registered ambience and effect sources by volume ratios kept in an ini file. Start loads
 * the ratios and the talk version, and every volume setter applies its ratio and rewrites the ini
 * at once. PlayTalk only queues a clip; Update starts it when ready and, for task lines, tells the
 * talk manager when it ends. SetStartTaskSoundVolume lowers effect and ambience volume for task
 * scenes and SetEndTaskSoundVolume restores them, with ambience fading through a coroutine that
 * shares curAmbienceVolume. Start must run before the setters and playback methods, since it finds
 * both sources.
 */
using UnityEngine;
using System.Collections;

public class GameAudioManager:MonoBehaviour
{
	/** 音源 */
	private string currMusic = string.Empty;
	/** 音源 */
	private string preMusic = string.Empty;
	/** 音源文件夹 */
	static string Base_Url;
	/** 音源组件 */
	private AudioSource[] ambienceSource;
	/** 音源个数 */
	private int ambientCount;
	/** 音源组件 */
	private AudioSource[] effectSource;
	/** 音源个数 */
	private int effectCount;

	/** 音源组件 */
	private AudioSource loopSource;
	/** 载入音源名 */
	private string backToLoad;
	/** 载入的音源 */
	private AudioClip loadingBackAudio;

	/// <summary>
	/// Clip saved by PlayTskBackground and put back into loadingBackAudio by StopTskBackground.
	/// </summary>
	private AudioClip DefultBackAudio;

	private bool backPlaying = false;

	private AudioSource onceSource;

	private string talkToLoad;
	
	private AudioClip loadingTalkAudio;

	/// <summary>
	/// True from the frame Update starts a voice clip until it sees onceSource stopped.
	/// </summary>
	private bool talkPlaying = false;
	
	private bool talkBreak = false;

	/// <summary>
	/// Read from Talk.ini in Start; PlayTalk does nothing unless it is exactly "1.02".
	/// </summary>
	private string TalkVersion = string.Empty;


	/** 音源倍率 */
	private float ambientVolumeRatio = 1.0f;
	/** 音源倍率 */
	private float effectVolumeRatio = 1.0f;
	/** 朗读倍率 */
	private float talkVolumeRatio = 5.0f;

	/// <summary>
	/// Capacity of each registration array; sources beyond it are dropped with a warning.
	/// </summary>
	static int MAX_SOURCE = 300;

	/** 听者 */
	private GameObject Listener;
	
	/// <summary>
	/// Set from PlayTalk's isTask; only such lines notify the talk manager when they finish.
	/// </summary>
	private bool isTasktalk=false;
	/// <summary>
	/// Volumes saved by SetStartTaskSoundVolume for restoring; both stay 0 when no lowering took
	/// place.
	/// </summary>
	float preEffectVolume=0f;
	float preAmbienceVolume=0f;
	/// <summary>
	/// Last value written by ChangeTaskVolume, so the restoring fade starts where the lowering fade
	/// stopped.
	/// </summary>
	float curAmbienceVolume;

	/// <summary>
	/// Largest drop applied to a volume for task scenes, and the gap kept between talk and ambience
	/// volume.
	/// </summary>
	float MaxChangVolume = 0.75f;

	/// <summary>
	/// Floor for lowered volumes; lowering is skipped if ambience or talk is already at or below
	/// it.
	/// </summary>
	float MinVolume = 0.100f;

	// Use this for initialization
	void Start () {
		// Keeps the manager and its state alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
		Base_Url = "file:///" + Application.dataPath + "/Sounds/";

		// Both sources are found by object name, so objects named LoopSource and OnceSource must
		// exist when Start runs.
		loopSource = GameObject.Find("LoopSource").GetComponent<AudioSource>();
		onceSource = GameObject.Find("OnceSource").GetComponent<AudioSource>();

		// Settings hold whole percentages: "30" becomes 0.3 below; a non-numeric value makes
		// int.Parse throw.
		string musicVal = Main.iniHelper.ReadValue("Setting", "MusicVal");
		string SoundEffectVal = Main.iniHelper.ReadValue("Setting", "SoundEffectVal");
		string TalkVal = Main.iniHelper.ReadValue("Setting", "TalkVal");
		
		float amb = int.Parse(musicVal)/100f;
		float eff = int.Parse(SoundEffectVal)/100f;
		float talk = int.Parse(TalkVal)/100f;
		
		// Each setter rewrites the ini, so loading also writes the values straight back.
		Main.audioMgr.setAmbienceVolume( amb );
		Main.audioMgr.setEffectVolume( eff );
		Main.audioMgr.setTalkVolume( talk );

		IniHelper inihelper = new IniHelper(Application.dataPath+"/StreamingAssets/Talk/Talk.ini");
		TalkVersion  = inihelper.ReadValue ("TalkVersion", "TalkVersion");
	}
	
	public void SaveToIni()
	{
		// Ratios are stored truncated to whole percent, so 0.755 is saved as 75.
		int amb = (int)(ambientVolumeRatio*100.0f);
		int talk = (int)(talkVolumeRatio*100.0f);
		int eff = (int)(effectVolumeRatio*100.0f);
		
		Main.iniHelper.WriteValue("Setting", "MusicVal",amb.ToString());
		Main.iniHelper.WriteValue("Setting", "TalkVal",talk.ToString());
		Main.iniHelper.WriteValue("Setting", "SoundEffectVal",eff.ToString());
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The manager follows the listener chosen by Reset each frame.
		if( Listener != null )
			gameObject.transform.position = Listener.transform.position;
		
		//Talk
		if( loadingTalkAudio != null && loadingTalkAudio.isReadyToPlay && talkPlaying == false)
		{
			onceSource.clip = loadingTalkAudio;
			loopSource.panLevel = 0f;
			onceSource.Play();
			talkPlaying = true;
			talkBreak = false;
		}

		if (talkPlaying == true && onceSource.isPlaying == false)
		{
			loadingTalkAudio = null;
			talkPlaying = false;

			// Only task lines report completion to the talk manager.
			if(talkBreak==false && isTasktalk){
				isTasktalk=false;
				Main.talkMgr.talkSoundFinish();
			}
		}
	}

	public float PlayTalk(string name,bool isTask=false)
	{
		// With any other version voice is disabled and callers get a duration of 0.
		if (TalkVersion != "1.02") {
			return 0;	
		}
		
		// A line still playing is cut off before the new one is queued.
		StopTalk ();
		// Only the text before the first line break names the asset: "abc\r\nmore" gives "abc".
		string[] strList = name.Trim().Split(new char[]{'\r','\n'});
		name = strList[0].ToString(); 

		Object obj = Main.assetMgr.queryNormalAsset(name,ABdataType.Talk);
		// A missing asset returns 0 without queuing anything.
		if (obj == null)
			return 0;


		isTasktalk=isTask;		//记录是否剧情播放中
		loadingTalkAudio = (AudioClip)obj;

		// Callers get the clip length plus half a second: a 3.2 s clip returns 3.7.
		return loadingTalkAudio.length+0.5f;
	}
	
	/** 停止播放语音 */
	public void StopTalk()
	{
		// Acts only while a line is playing; a clip queued but not yet started stays for Update.
		if (onceSource.isPlaying == true)
		{
			onceSource.Stop();
			loadingTalkAudio = null;
			talkPlaying = false;
			talkBreak = true;
			isTasktalk=false;
		}
	}

	IEnumerator LoadTalkAudio()
	{
		// Builds a path under the Sounds/Talk folder set up in Start and waits until the clip is
		// ready; it runs only when started as a coroutine.
		string url = Base_Url + "Talk/"+talkToLoad+".ogg";

		WWW www = new WWW(url);

		loadingTalkAudio = www.audioClip;
		yield return loadingTalkAudio;

		while(loadingTalkAudio==null||loadingTalkAudio.isReadyToPlay==false)
		{
			yield return null;
		}
	}


	/** 播放背景音 */
	public void PlayBackground(string name)
	{
		// StopBackground ignores its name argument and stops whatever the loop source plays.
		if (backPlaying)
			StopBackground(currMusic);

		// The very first call leaves preMusic empty.
		if (currMusic.Length>0) {
			preMusic=currMusic;
		}

		currMusic = name;
		Object obj = Main.assetMgr.queryConstAsset(name,ABdataType.Sound);
		loadingBackAudio = (AudioClip)obj; //加载背景音 给全局loadingBackAudio
		loopSource.clip = loadingBackAudio;
		// panLevel 0 keeps the track unaffected by 3D position.
		loopSource.panLevel = 0f;
		loopSource.Play();
		backPlaying = true;
	}

	public void PlayPreMusic()
	{
		// Replays the remembered track without changing currMusic or preMusic; nothing happens if
		// none was recorded.
		if(preMusic.Length>0){
			Object obj = Main.assetMgr.queryConstAsset(preMusic,ABdataType.Sound);
			loadingBackAudio = (AudioClip)obj; //加载背景音 给全局loadingBackAudio
			loopSource.clip = loadingBackAudio;
			loopSource.panLevel = 0f;
			loopSource.Play();
			backPlaying = true;
		}
	}

	public void PlaySceneMusic(string sName)
	{
		string musicName=string.Empty;
		// A default entry (no start task, isDefault 1) is kept as a fallback, later defaults
		// replacing earlier ones; the first task entry whose range, ids joined as task-story,
		// passes CheckIdIn wins and ends the scan.
		for(int i=0;i<StoryResManager.MusicData.allSceneMusic.Count;i++){
			OneSceneMusic disPlay = StoryResManager.MusicData.allSceneMusic[i];
			if(disPlay.sceneName == sName){
				if(disPlay.startTaskId == string.Empty && disPlay.isDefault==1){		//是默认配置音乐
					musicName=disPlay.musicName;
				}
				else if (disPlay.startTaskId != string.Empty && CheckTaskQujianId.GetInstance().CheckIdIn(disPlay.startTaskId+"-"+disPlay.startStoryId, disPlay.endTaskId+"-"+disPlay.endStoryId)) {			//是任务配置
					musicName=disPlay.musicName;
					break;
				}
			}
		}

		// With no matching entry the current track keeps playing.
		if(musicName!=string.Empty){
			PlayBackground(musicName);
		}
	}


	/** 停止播放背景音 */
	public void StopBackground(string name)
	{
		if (backPlaying)
		{
			loadingBackAudio = null;
			loopSource.Stop();
			backPlaying = false;
		}
	}

	/** 播放剧情背景音 */
	public void PlayTskBackground(string name)
	{
		// Saves the clip in use before the task track replaces it.
		DefultBackAudio = loadingBackAudio;
		StopBackground (string.Empty);
		PlayBackground (name);
	}

	/** 停止播放剧情背景音 */
	public void StopTskBackground()
	{
		StopBackground (string.Empty);
		// Only the field is restored here; nothing is played.
		loadingBackAudio = DefultBackAudio;
	}

	IEnumerator LoadBackAudio()
	{
		// Same scheme as LoadTalkAudio, under the Background folder.
		string url = Base_Url + "Background/" + backToLoad + ".ogg";

		WWW www = new WWW(url);

		loadingBackAudio = www.audioClip;

		while(loadingBackAudio.isReadyToPlay==false)
		{
			yield return null;
		}
	}
	
	/** 重置音量倍率 */
	public void setDefaultVolume()
	{
		// Each call below also writes the ini.
		setAmbienceVolume(0.3f);
		setEffectVolume(0.3f);
		setTalkVolume(1.0f);
	}
	
	/** 设定背景音量 */
	public void setAmbienceVolume(float ratio)
	{
		ambientVolumeRatio = ratio;
		// The ratio is used directly as the loop source's volume.
		loopSource.volume = 1.0f * ambientVolumeRatio;
		SaveToIni();
	}
	/** 获得背景音量 */
	public float getAmvienceVolume()
	{
		return ambientVolumeRatio;
	}
	/** 设定音效音量 */
	public void setEffectVolume(float ratio)
	{
		effectVolumeRatio = ratio;
		if (effectSource != null)
		{
			// Scaling from each source's recorded original volume keeps repeated calls from
			// compounding; registered ambience sources take this same effect ratio.
			for (int i=0; i<effectCount; i++)
			{
				AudioSource temp = effectSource[i];
				if (temp != null)
				{
					temp.volume = temp.gameObject.GetComponent<AudioSourceConfig>().getOriginalVolume() * effectVolumeRatio;
				}
			}
		}

		if (ambienceSource != null)
		{
			for (int i=0; i<ambientCount; i++)
			{
				AudioSource temp = ambienceSource[i];
				temp.volume = temp.gameObject.GetComponent<AudioSourceConfig>().getOriginalVolume() * effectVolumeRatio;
			}
		}
		SaveToIni();
	}
	/** 获得音效音量 */
	public float getEffectVolume()
	{
		return effectVolumeRatio;
	}
	/** 设定朗读音量 */
	public void setTalkVolume(float ratio)
	{
		talkVolumeRatio = ratio;
		// The source gets five times the ratio: 0.2 gives volume 1.0.
		onceSource.volume = 1.0f * talkVolumeRatio*5.0f;
		SaveToIni();
	}
	/** 获得朗读音量 */
	public float getTalkVolume()
	{
		return talkVolumeRatio;
	}
	/** 设定听者 */
	public void setListener(GameObject target)
	{
		Listener = target;
	}

	public void RegistAmbienceAudio(AudioSource source)
	{
		// The array is made on the first registration and again after Clear; once full, further
		// sources are dropped.
		if (ambienceSource == null)
		{
			ambienceSource = new AudioSource[MAX_SOURCE];
			ambientCount = 0;
		}
		else if (ambientCount >= MAX_SOURCE)
		{
			Debug.LogWarning("ambience source is too many.");
			return;
		}
		// Ambience volume is not set at registration, unlike effects.
		ambienceSource[ambientCount] = source;
		ambientCount++;
	}

	public void StartAmbienceAudio()
	{
		for (int i=0; i<ambientCount; i++)
		{
			AudioSource temp = ambienceSource[i];
			temp.Play();
		}
	}

	public void RegistEffectAudio(AudioSource source)
	{
		if (effectSource == null)
		{
			effectSource = new AudioSource[MAX_SOURCE];
			effectCount = 0;
		}
		else if (effectCount >= MAX_SOURCE)
		{
			Debug.LogWarning("effect source is too many.");
			return;
		}
		effectSource[effectCount] = source;
		effectCount++;
		// New effect sources take the current ratio at once, so the object needs an
		// AudioSourceConfig whose Awake already ran.
		source.volume = effectVolumeRatio * source.gameObject.GetComponent<AudioSourceConfig>().getOriginalVolume();
	}

	public void SetStartTaskSoundVolume()
	{
		// Cleared first so an early return leaves nothing for SetEndTaskSoundVolume to restore.
		preEffectVolume=0f;
		preAmbienceVolume=0f;

		if (getAmvienceVolume() <= MinVolume || getTalkVolume() <=MinVolume) {
			return;	
		}

		// No change when ambience already sits 0.75 or more below talk.
		if (getTalkVolume()-getAmvienceVolume()>=MaxChangVolume) {
			return;	
		}

		// Ambience ends 0.75 below talk but drops by at most 0.75: ambience 0.6, talk 1.0 gives
		// 0.35 here and a target of 0.25; ambience 0.9, talk 0.5 clamps to 0.75 and targets 0.15.
		float ftempForSwitchVolume = getAmvienceVolume()-getTalkVolume()+MaxChangVolume;
		if (ftempForSwitchVolume>MaxChangVolume) {
			ftempForSwitchVolume=MaxChangVolume;
		}

		preEffectVolume=getEffectVolume();
		preAmbienceVolume=getAmvienceVolume();

		// Effects above 0.75 drop by 0.75, floored at MinVolume: 0.9 becomes 0.15; lower effect
		// volumes stay.
		if (getEffectVolume()>MaxChangVolume) {
			float fMincurEffectVolume=getEffectVolume()-MaxChangVolume;
			if (fMincurEffectVolume<MinVolume) {
				setEffectVolume(MinVolume);
			}else{
				setEffectVolume(fMincurEffectVolume);
			}
		}

		float  fMincurAmbienceVolume = preAmbienceVolume -ftempForSwitchVolume;
		if(fMincurAmbienceVolume<MinVolume){
			fMincurAmbienceVolume=MinVolume;
		}

		StartCoroutine(ChangeTaskVolume(preAmbienceVolume,fMincurAmbienceVolume));

	}
	public void SetEndTaskSoundVolume()
	{
		// A zero saved ambience means the start call returned early, so there is nothing to
		// restore.
		if (preAmbienceVolume == 0) {
			return;	
		}

		setEffectVolume(preEffectVolume);

		// Fades back from wherever the last fade stopped.
		StartCoroutine(ChangeTaskVolume(curAmbienceVolume,preAmbienceVolume));
	}

	/// <summary>
	/// Fades over about 1/0.6 ≈ 1.7 seconds; once t reaches 1 the value is toNum itself and the
	/// loop ends. Each step also rewrites the ini.
	/// </summary>
	IEnumerator ChangeTaskVolume(float fromNum,float toNum)
	{
		float cTime = 0;
		while(true){
			// Clamping to toNum once cTime reaches 1 lets the exact equality test below end the
			// loop.
			curAmbienceVolume = cTime < 1 ? Mathf.Lerp(fromNum, toNum, cTime) : toNum;
			cTime += Time.deltaTime * 0.6f;
			setAmbienceVolume(curAmbienceVolume);
			if(curAmbienceVolume ==toNum)
				break;
			yield return 0;
		}
	}
	
	/** 重置 */
	public void Reset()
	{
		// With no MainCamera-tagged object Listener becomes null and Update stops moving the
		// manager.
		GameObject target = GameObject.FindGameObjectWithTag("MainCamera");
		setListener(target);
	}
	
	/** 清理 */
	public void Clear()
	{
		Debug.Log("GameAudioManager Clear!!!");
		// Registration arrays are dropped so the next scene's sources start fresh; currMusic,
		// preMusic and the volume ratios are kept.
		ambienceSource = null;
		ambientCount = 0;
		effectSource = null;
		effectCount = 0;
		
		loopSource.Stop();
		loopSource.clip = null;
		loadingBackAudio = null;
		backPlaying = false;
		
		onceSource.Stop();
		onceSource.clip = null;
		loadingTalkAudio = null;
		talkPlaying = false;
		
		Listener = null;
	}
}
