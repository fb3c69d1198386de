using UnityEngine;

/// <summary>
/// Plays the background music and sound effects from Resources paths, following the user's
/// bgmMute and sfxMute settings.
/// </summary>
public class GSoundManager : GSingletonMono<GSoundManager>
{
    private AudioSource m_bgm;
    private AudioSource m_sfx;

    public override void Awake()
    {
        base.Awake();

        m_bgm = gameObject.AddComponent<AudioSource>();
        m_bgm.loop = true;
        m_sfx = gameObject.AddComponent<AudioSource>();
    }

    void Update()
    {
        m_bgm.mute = GSingletonMono<PUserManager>.Inst.bgmMute;
    }

    /// <summary>
    /// Plays an effect once. With IsOverlap false it is not started again while it still plays.
    /// </summary>
    public void Add(string path, bool IsOverlap = true)
    {
        if (GSingletonMono<PUserManager>.Inst.sfxMute)
            return;

        AudioClip clip = Resources.Load<AudioClip>(path);
        if (null == clip)
            return;

        if (false == IsOverlap && m_sfx.isPlaying && m_sfx.clip == clip)
            return;

        m_sfx.clip = clip;
        m_sfx.Play();
    }

    /// <summary>
    /// Switches the music; the same track asked for again keeps playing.
    /// </summary>
    public void AddBGM(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (null == clip || (m_bgm.clip == clip && m_bgm.isPlaying))
            return;

        m_bgm.clip = clip;
        m_bgm.mute = GSingletonMono<PUserManager>.Inst.bgmMute;
        m_bgm.Play();
    }
}
