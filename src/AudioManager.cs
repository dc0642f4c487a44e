/*
 * Manages game audio through a lazily created singleton built on Unity AudioSource components.
 * init must run first: it adds AUDIO_LENGTH one-shot sources for sound effects and one looping
 * source for background music to the given GameObject. Effects take sources in rotation, so at
 * most AUDIO_LENGTH effects can sound at once. Separate switches control music and effects, and
 * syncSystemSetting sets both from the player's system switch value.
 */
using UnityEngine;

public class AudioManager
{
    private static AudioManager _instance;
    public GameObject audioRoot;

    private AudioSource _backGroundAudio;
    private AudioSource[] _audioEffects;

    private int _index = 0;
    private float _volume = 1;
    private bool _audioSwitch = false;
    private bool _audioEffectSwitch = true;
    public static int AUDIO_LENGTH = 5;


    private AudioManager()
    {
    }

    /// <summary>
    /// The instance is created on first access, but it has no sources until init is called.
    /// </summary>
    public static AudioManager instance
    {
        get
        {
            if (_instance == null)
                _instance = new AudioManager();

            return _instance;
        }
    }



    public void init(GameObject root)
    {

        audioRoot = root;
        // The array size is fixed here, and every later loop uses AUDIO_LENGTH, so that value must
        // not change after init.
        _audioEffects = new AudioSource[AUDIO_LENGTH];
        for (int i = 0; i < AUDIO_LENGTH; i++)
        {
            _audioEffects[i] = audioRoot.AddComponent<AudioSource>();
            _audioEffects[i].loop = false;
            _audioEffects[i].playOnAwake = false;
        }

        _backGroundAudio = audioRoot.AddComponent<AudioSource>();
        _backGroundAudio.loop = true;
        _backGroundAudio.playOnAwake = false;
        // Music starts at half volume until setVolume overrides it.
        _backGroundAudio.volume = 0.5f;
    }

    public void play(string mp3)
    {
        if (!_audioEffectSwitch)
            return;
        // The source picked in rotation is restarted even if it is still playing, which cuts off
        // its earlier sound.
        AudioSource audio = getSource();
        audio.clip = ResourceManager.instance.creatAudio(mp3);
        audio.loop = false;
        audio.Play();
    }

    public void playLoop(string mp3)
    {
        if (!_audioEffectSwitch)
            return;
        AudioSource audio = getSource();
        audio.clip = ResourceManager.instance.creatAudio(mp3);
        audio.loop = true;
        audio.Play();
    }

    public void initBGM(string mp3)
    {
        // Loads the music clip without playing it and without updating oldmp3.
        _backGroundAudio.clip = ResourceManager.instance.creatAudio(mp3);
    }


    string oldmp3;
    /// <summary>
    /// oldmp3 remembers the last track requested, so asking for the same name again returns early
    /// and the music is not restarted. A null or empty name stops the music. With the music switch
    /// off, the clip is still loaded but not played, and setting audioSwitch to true later starts
    /// it.
    /// </summary>
    public void playBGM(string mp3)
    {

        if (oldmp3 == null)
        {
            oldmp3 = mp3;
        }
        else if (oldmp3 != null)
        {
            if (oldmp3 != mp3)
                oldmp3 = mp3;
            else if (oldmp3 == mp3)
                return;
        }


        _backGroundAudio.Stop();
        if (!string.IsNullOrEmpty(mp3))
            _backGroundAudio.clip = ResourceManager.instance.creatAudio(mp3);
        if (!_audioSwitch || string.IsNullOrEmpty(mp3))
            return;

        _backGroundAudio.Play();
    }


    /// <summary>
    /// Sets every effect source and the music source to the same value, replacing the 0.5 music
    /// default.
    /// </summary>
    public void setVolume(float volume)
    {
        this._volume = volume;
        for (int i = 0; i < AUDIO_LENGTH; i++)
        {
            _audioEffects[i].volume = volume;
        }
        _backGroundAudio.volume = volume;
    }

    public bool audioSwitch
    {
        set
        {
            // Turning music on plays the loaded clip only if it is not already playing, and
            // turning it off stops it.
            this._audioSwitch = value;
            if (this._audioSwitch)
            {
                //开
                audioOn();
               
            }
            else
            {
                //关
                audioOff();
            }
        }
        get
        {
            return _audioSwitch;
        }
    }

    public bool audioEffectSwitch
    {
        set
        {
            // Turning effects off stops every effect source at once. Turning them on starts
            // nothing; it only lets later play and playLoop calls through.
            this._audioEffectSwitch = value;
            if (this._audioEffectSwitch)
            {
                //开
                audioEffectOn();
            }
            else
            {
                //关
                audioEffectOff();
            }
        }
        get
        {
            return _audioEffectSwitch;
        }
    }


    void audioOff()
    {
        if (_backGroundAudio.isPlaying)
        {
            _backGroundAudio.Stop();
        }
    }

    void audioOn()
    {
        if (!_backGroundAudio.isPlaying)
        {
            _backGroundAudio.Play();
        }
    }

    void audioEffectOff()
    {
        //关闭音频效果
        for (int i = 0; i < AUDIO_LENGTH; i++)
        {
            _audioEffects[i].Stop();
        }
    }

    void audioEffectOn()
    {

    }


    /// <summary>
    /// Hands out sources in rotation. With AUDIO_LENGTH 5 the indexes run 0, 1, 2, 3, 4, 0 and so
    /// on.
    /// </summary>
    private AudioSource getSource()
    {
        AudioSource source = _audioEffects[_index];
        _index++;
        _index = _index >= AUDIO_LENGTH ? 0 : _index;
        return source;
    }


    /// <summary>
    /// 根据游戏设置同步声音和音效开关
    /// </summary>
    public void syncSystemSetting() {
		// Player.self and its manor bases must already be loaded. The value is tested against 32
		// to set audioSwitch and against 64 to set audioEffectSwitch.
		int switchValue = Player.self.getManorBases ().getSystemSwitch ();
		bool isAudio = SystemSwitchManager.checkSystemSwitch (switchValue, 32);
		audioSwitch = isAudio;

		isAudio = SystemSwitchManager.checkSystemSwitch (switchValue, 64);
		audioEffectSwitch = isAudio;
	}
}
