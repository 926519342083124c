/*
 * A lazily created singleton keeping sound settings: sound muting, music muting and canDark, read
 * from Config.txt in persistent data at construction and written back by saveConfig. play and the
 * musicMuted setter load clips from Resources under Sounds/; a music clip is kept only while music
 * is unmuted, and its name is remembered so unmuting can load it again.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

[Serializable]
public class SoundManager
{
	[NonSerialized]
	private static SoundManager s_instance;

	private bool m_soundsMuted;
	private bool m_musicMuted;
	private bool m_canDark = true;
	private string m_musicName;
	private AudioClip m_music;

	public SoundManager()
	{
		Hashtable config = readConfig();
		// Convert.ToInt32 of a missing key's null is 0, so a missing file or key means unmuted,
		// and canDark stays true unless stored.
		m_soundsMuted = 1 == Convert.ToInt32(config["soundsMuted"]);
		m_musicMuted = 1 == Convert.ToInt32(config["musicMuted"]);
		if (null != config["canDark"])
			m_canDark = 1 == Convert.ToInt32(config["canDark"]);
	}

	public static SoundManager getInstance()
	{
		if (null == s_instance)
			s_instance = new SoundManager();
		return s_instance;
	}

	// Plays a sound once (p_loops 0) or looped (-1); music (p_isMusic) replaces the music playing.
	public virtual void play(string p_name, double p_delay = 0, int p_loops = 0, object p_target = null, string p_property = null, bool p_isMusic = false)
	{
		if (p_isMusic)
		{
			m_musicName = p_name;
			m_music = m_musicMuted ? null : Resources.Load("Sounds/" + p_name) as AudioClip;
		}
		else if (!m_soundsMuted)
		{
			Resources.Load("Sounds/" + p_name);
		}
	}

	public virtual void stopMusic()
	{
		m_musicName = null;
		m_music = null;
	}

	public virtual bool soundsMuted
	{
		get { return m_soundsMuted; }
		set { m_soundsMuted = value; }
	}

	// Muting stops the music; unmuting starts the last music again.
	public virtual bool musicMuted
	{
		get { return m_musicMuted; }
		set
		{
			m_musicMuted = value;
			m_music = value || null == m_musicName ? null : Resources.Load("Sounds/" + m_musicName) as AudioClip;
		}
	}

	public virtual bool canDark
	{
		get { return m_canDark; }
		set { m_canDark = value; }
	}

	public virtual void saveConfig()
	{
		// Starts from the stored file so that keys this class doesn't set are kept when it is
		// rewritten.
		Hashtable config = readConfig();
		config["soundsMuted"] = m_soundsMuted ? 1 : 0;
		config["musicMuted"] = m_musicMuted ? 1 : 0;
		config["canDark"] = m_canDark ? 1 : 0;
		File.WriteAllText(configPath(), MiniJSON.MiniJSON.jsonEncode(config));
	}

	private static string configPath()
	{
		return Application.persistentDataPath + "/Config.txt";
	}

	private static Hashtable readConfig()
	{
		// A file that doesn't decode to a hashtable also yields an empty table.
		Hashtable config = File.Exists(configPath()) ? MiniJSON.MiniJSON.jsonDecode(File.ReadAllText(configPath())) as Hashtable : null;
		return config ?? new Hashtable();
	}
}
