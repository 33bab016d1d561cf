/*
 * Plays looping background music and overlapping one-shot sound effects; each clip is loaded from
 * its own asset bundle under StreamingAssets/Audio and cached by its enum name. Init must run
 * first: it reads both on/off switches from DataManager (default on), builds the pools and one
 * child object per audio kind, and starts the main track. Music uses a single looping source.
 * Effects share a growing list of sources on one child and reuse any idle one. Turning a switch
 * off stops that kind of playback and unloads its cached clips, and for effects it also destroys
 * their sources; each time a switch is set, its value is saved back to DataManager.
 */
using System.Collections.Generic;
using Framework.Tools;
using UnityEngine;
using WordTown.Manager;

namespace Framework.Audio
{
    /// <summary>
    /// 短音效使用AudioSource，单独保存。
    /// </summary>
    public class AudioManager : MonoSingleton<AudioManager>
    {
        /// <summary>
        /// 音频路径
        /// </summary>
        private string AudioPath;

        /// <summary>
        /// 音乐开关Key
        /// </summary>
        private const string SoundSwitchKey = "SoundSwitchKey";

        /// <summary>
        /// 背景音乐开关Key
        /// </summary>
        private const string MusicSwitchKey = "MusicSwitchKey";

        /// <summary>
        /// 音频资源
        /// </summary>
        private Dictionary<AudioName, AudioClip> audioPools;

        /// <summary>
        /// Music clips cached by track. StopMusic empties this pool, so a stopped track is loaded
        /// again from its bundle the next time it is played.
        /// </summary>
        private Dictionary<MusicName, AudioClip> musicPools;

        /// <summary>
        /// Backing value for MusicSwitch. Init sets it directly, so loading the saved value does
        /// not play, stop or save anything.
        /// </summary>
        private bool musicSwitch;

        public bool MusicSwitch
        {
            get
            {
                return musicSwitch;
            }

            // Setting true plays the last requested track, which is kept even while music is off.
            // Setting false stops music and unloads its clips. The value is then stored as 1 or 0.
            set
            {
                musicSwitch = value;

                if (musicSwitch)
                {
                    PlayMusic(currentMusicClip);
                }
                else
                {
                    StopMusic();
                }

                Singleton<DataManager>.Instance.SetInt(MusicSwitchKey, musicSwitch ? 1 : 0);
            }
        }

        private bool soundSwitch;

        public bool SoundSwitch
        {
            get
            {
                return soundSwitch;
            }

            // Turning effects off stops them, destroys their sources and unloads their clips.
            // Turning them on builds nothing, because PlaySound adds a source whenever none is
            // free.
            set
            {
                soundSwitch = value;

                if (!soundSwitch)
                {
                    StopAudio();
                }

                Singleton<DataManager>.Instance.SetInt(SoundSwitchKey, soundSwitch ? 1 : 0);
            }
        }

        /// <summary>
        /// Effect sources, all components on soundGameObj. The list grows when every source is busy
        /// and is emptied by StopAudio.
        /// </summary>
        private List<AudioSource> soundAsList;

        private AudioSource musicAudioSource;

        /// <summary>
        /// Track to resume when music is enabled or BackToMusic is called. PlayMusic updates it
        /// even while music is off.
        /// </summary>
        private MusicName currentMusicClip;

        private GameObject soundGameObj;

        public void Init()
        {
            musicSwitch = Singleton<DataManager>.Instance.GetInt(MusicSwitchKey, 1) == 1 ? true : false;
            soundSwitch = Singleton<DataManager>.Instance.GetInt(SoundSwitchKey, 1) == 1 ? true : false;
            // The effect pool's capacity is the enum's Max member. Both pools hash by the enum's
            // integer value through the comparers below.
            audioPools = new Dictionary<AudioName, AudioClip>((int)AudioName.Max, new AudioNameComparer());
            musicPools = new Dictionary<MusicName, AudioClip>(2, new MusicNameComparer());

            AudioPath = Application.streamingAssetsPath + "/Audio/";

            gameObject.AddComponent<AudioListener>();

            soundGameObj = new GameObject("SoundAudioSource");
            soundAsList = new List<AudioSource>(24);
            soundGameObj.transform.SetCusParent(transform, false);

            // Three idle, non-looping sources are prepared only when effects are on. With effects
            // off the list starts empty, and PlaySound adds sources on demand.
            if (soundSwitch)
            {
                AudioSource tempAs;

                tempAs = soundGameObj.AddComponent<AudioSource>();
                tempAs.playOnAwake = false;
                tempAs.loop = false;
                soundAsList.Add(tempAs);

                tempAs = soundGameObj.AddComponent<AudioSource>();
                tempAs.playOnAwake = false;
                tempAs.loop = false;
                soundAsList.Add(tempAs);

                tempAs = soundGameObj.AddComponent<AudioSource>();
                tempAs.playOnAwake = false;
                tempAs.loop = false;
                soundAsList.Add(tempAs);
            }

            GameObject musicGameObj = new GameObject("MusicAudioSource");
            musicGameObj.transform.SetCusParent(transform, false);

            musicAudioSource = musicGameObj.AddComponent<AudioSource>();
            // Music plays at half volume and loops until it is stopped or replaced.
            musicAudioSource.volume = 0.5f;
            musicAudioSource.playOnAwake = false;
            musicAudioSource.loop = true;

            // Reads the property, so the saved switch decides whether the main track starts now or
            // is only remembered for later.
            if (MusicSwitch)
            {
                PlayMusic(MusicName.main_bgm);
            }
            else
            {
                currentMusicClip = MusicName.main_bgm;
            }
        }

        /// <summary>
        /// Unlike BackToMusic, this also passes every cached music clip to Resources.UnloadAsset
        /// and empties the pool, so the next PlayMusic loads from disk again.
        /// </summary>
        public void StopMusic()
        {
            musicAudioSource.Stop();
            musicAudioSource.clip = null;

            foreach (var item in musicPools)
            {
                Resources.UnloadAsset(item.Value);
            }

            musicPools.Clear();
        }

        /// <summary>
        /// 停止播放，并释放资源
        /// </summary>
        public void StopAudio()
        {
            // Each source component is destroyed, not just stopped. After this the list holds none
            // until PlaySound creates new ones.
            int soundAsCount = soundAsList.Count;

            for (int i = 0; i < soundAsCount; i++)
            {
                soundAsList[i].Stop();
                DestroyImmediate(soundAsList[i]);
            }

            soundAsList.Clear();

            foreach (var item in audioPools)
            {
                Resources.UnloadAsset(item.Value);
            }

            audioPools.Clear();
        }

        /// <summary>
        /// Resumes the remembered track when music is on. Otherwise it silences the source but
        /// keeps the cached clips.
        /// </summary>
        public void BackToMusic()
        {
            if (musicSwitch)
            {
                PlayMusic(currentMusicClip);
            }
            else
            {
                musicAudioSource.Stop();
                musicAudioSource.clip = null;
            }
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <param name="InName"></param>
        public void PlayMusic(MusicName InName)
        {
            // While music is off, only the asked track is recorded, so turning music on plays it.
            if (!MusicSwitch)
            {
                currentMusicClip = InName;
            }
            else
            {
                AudioClip ac;

                // A failed load is cached as null too, so later calls for the same track log the
                // error again without reopening the bundle.
                if (!musicPools.TryGetValue(InName, out ac))
                {
                    ac = LoadAudioClip(InName.ToString(), false);
                    musicPools.Add(InName, ac);
                }

                if (null == ac)
                {
                    Debug.LogError("The music file named " + InName + " not found!");
                    return;
                }


                currentMusicClip = InName;

                // Requesting the track that is already playing leaves it running instead of
                // restarting it from the beginning.
                if (musicAudioSource.clip == ac && musicAudioSource.isPlaying)
                {
                    return;
                }

                musicAudioSource.Stop();
                musicAudioSource.clip = ac;
                musicAudioSource.Play();
            }
        }

        /// <summary>
        /// 播放短音效
        /// </summary>
        /// <param name="InName"></param>
        public void PlaySound(AudioName InName)
        {
            if (SoundSwitch)
            {
                AudioClip ac;

                // As with music, a missing clip is stored as null and reported on every later
                // call.
                if (!audioPools.TryGetValue(InName, out ac))
                {
                    ac = LoadAudioClip(InName.ToString(), true);
                    audioPools.Add(InName, ac);
                }

                if (null == ac)
                {
                    Debug.LogError("The sound file named " + InName + " was not found!");
                    return;
                }

                // Picks the first source that has no clip or has finished; if all are busy, a new
                // one is added. Example: with three sources all playing, a fourth is added and
                // tempIndex becomes 3, which is its index after Add.
                int soundAsCount = soundAsList.Count;
                int tempIndex = -1;

                for (int i = 0; i < soundAsCount; i++)
                {
                    if (null == soundAsList[i].clip || !soundAsList[i].isPlaying)
                    {
                        tempIndex = i;
                        break;
                    }
                }

                if (tempIndex == -1)
                {
                    AudioSource tempAs = soundGameObj.AddComponent<AudioSource>();
                    tempAs.playOnAwake = false;
                    tempAs.loop = false;
                    soundAsList.Add(tempAs);

                    tempIndex = soundAsCount;
                }

                soundAsList[tempIndex].clip = ac;
                soundAsList[tempIndex].Play();
            }
        }

        /// <summary>
        /// 音频文件名和音频资源进行绑定
        /// </summary>
        /// <param name="InAudioName"></param>
        /// <param name="InAudioOrBg"></param>
        /// <returns></returns>
        private AudioClip LoadAudioClip(string InAudioName, bool InAudioOrBg)
        {
            // The bundle file and the asset inside it both carry the enum name, e.g. main_bgm
            // under StreamingAssets/Audio/.
            var ab = AssetBundle.LoadFromFile(AudioPath + InAudioName);
            // A missing file gives no bundle, so the clip is null.
            var ac = null == ab ? null : ab.LoadAsset<AudioClip>(InAudioName);
            if (null != ab)
            {
                // Unload(false) frees the bundle but keeps the clip just loaded from it usable.
                ab.Unload(false);
            }

            if (null == ac)
            {
                Debug.LogError(AudioPath + InAudioName + " Not Found!");
            }

            return ac;
        }
    }

    /// <summary>
    /// Equality and hashing both use the enum's integer value.
    /// </summary>
    public class AudioNameComparer : IEqualityComparer<AudioName>
    {
        public bool Equals(AudioName InX, AudioName InY)
        {
            return InX == InY;
        }

        public int GetHashCode(AudioName InObj)
        {
            return (int)InObj;
        }
    }

    /// <summary>
    /// Applies the same rule to music tracks: two are equal when their enum values match, and each
    /// is hashed by its integer value.
    /// </summary>
    public class MusicNameComparer : IEqualityComparer<MusicName>
    {
        public bool Equals(MusicName InX, MusicName InY)
        {
            return InX == InY;
        }

        public int GetHashCode(MusicName InMusicName)
        {
            return (int)InMusicName;
        }
    }
}
