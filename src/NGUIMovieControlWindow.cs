/*
 * Plays a MovieTexture with its audio on an NGUI texture stretched to the screen, and tears
 * everything down when the movie ends. InitAwake wires up the movie, its audio clip and a sibling
 * background sprite, then starts playback at once. Update rescales on resolution changes and
 * detects the end, at which point it sends an optional message to eventObj and destroys the object
 * named MovieRoot. Pause and Stop set heldByCaller so that Update does not mistake a movie halted
 * by a caller for a finished one.
 */
using UnityEngine;


public class NGUIMovieControlWindow : MonoBehaviour
{
    private MovieTexture movieTextrue;
    private AudioSource audioSource;
    private UITexture texture;

    [HideInInspector]
    public GameObject eventObj;

    [HideInInspector]
    public string eventFunction;

    Vector2 currScreenWH;

    UISprite bgSp;

    /// <summary>
    /// Starts at 1, not 0, so the end check fires about one second early: a 10-second movie is
    /// treated as finished after roughly 9 seconds.
    /// </summary>
    float ftimeNow = 1f;          //视频播放开始时间

    bool heldByCaller = false;

    public void InitAwake( MovieTexture movieObj )
    {
        movieTextrue = movieObj;
        bgSp = transform.parent.Find("HeiSeSprite").GetComponent<UISprite>();

        if( movieTextrue != null )
            movieTextrue.loop = false;

        transform.localPosition = Vector3.zero;

        audioSource = transform.Find( "Texture" ).GetComponent<AudioSource>();
        audioSource.audio.clip = movieObj.audioClip;
                
        texture = transform.Find( "Texture" ).GetComponent<UITexture>();
        texture.mainTexture = movieObj;

        // Close followed by Play leaves the window active, because Play calls Open before
        // starting.
        Close();
        Play();
    }


    public void Close()
    {
        gameObject.SetActive( false );
    }


    public void Open()
    {
        gameObject.SetActive( true );       
    }

    private void Update()
    {
        // Skips all work when no movie is set, which includes after the end has been handled, or
        // when a caller has paused or stopped it.
        if ( movieTextrue == null || ( !movieTextrue.isPlaying && heldByCaller ) )
            return;       

        if ( currScreenWH.x != Screen.width || currScreenWH.y != Screen.height )              //屏幕分辨率变化时拉伸
        {
            texture.transform.localScale = new Vector3( Screen.width, Screen.height, 1 );
            currScreenWH = new Vector2( Screen.width, Screen.height );
            // The background is 200 units larger than the screen in each direction, for example
            // 2120 by 1280 for a 1920 by 1080 screen.
            bgSp.transform.localScale = new Vector3( Screen.width + 200, Screen.height + 200, 1 );
        }       
        
        ftimeNow = ftimeNow + 1f * Time.deltaTime;

        if ( ftimeNow >= movieTextrue.duration || !movieTextrue.isPlaying )
        {
            audioSource.audio.Stop();
            movieTextrue.Stop();
            //关闭视频时给一个表示，把游戏推向下一步
            if ( eventObj != null && !string.IsNullOrEmpty( eventFunction ) )
            {
                eventObj.SendMessage( eventFunction, SendMessageOptions.DontRequireReceiver );
            }
            Destroy( GameObject.Find( "MovieRoot" ) );
            // Clearing the references makes later Update calls return at the first check, so the
            // end is handled once.
            movieTextrue = null;
            audioSource = null;
            texture = null;
            bgSp = null;
        }

    }

    public void Play()
    {
        // Does nothing once the movie has finished and been cleared. ftimeNow is not reset, so
        // playing again after Stop continues the elapsed count.
        if ( movieTextrue == null || movieTextrue.isPlaying )
            return;
        
        Open();

        texture.transform.localScale = new Vector3( Screen.width, Screen.height,1 );
        currScreenWH = new Vector2( Screen.width, Screen.height );
        bgSp.transform.localScale = new Vector3( Screen.width + 200, Screen.height + 200, 1 );

        heldByCaller = false;
        audioSource.audio.Play();
        movieTextrue.Play();        
    }

    public void Pause()
    {
        // movieTextrue must still be set here, since it is null after playback ends.
        if ( !movieTextrue.isPlaying )
            return;

        heldByCaller = true;
        audioSource.audio.Pause();
        movieTextrue.Pause();        
    }

    public void Stop()
    {
        if( !movieTextrue.isPlaying )
            return;

        heldByCaller = true;
        audioSource.audio.Stop();
        movieTextrue.Stop();
    }

}
