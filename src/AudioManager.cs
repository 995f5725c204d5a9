/*
 * Plays background music and one-shot sound effects, and stores the music and SFX on/off choices
 * in a small binary file. Start loads or creates that file, copies the choices onto the menu
 * toggles and starts the music if it is enabled. The toggle handlers flip the stored flags and
 * save right away, and the settings are saved again on quit. Scripts that play effects check
 * audioData.isSFXOn themselves before calling PlaySFX.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioSource backgroundSource;

    public AudioSource skiSoundSource;

    public AudioClip backgroundMusic;

    public AudioClip skiSoundEffect;

    public AudioClip click;

    public AudioClip yeppie;
    public AudioClip wooCool;
    public AudioClip warm;
    public AudioClip vitamin;
    public AudioClip citrus;
    public AudioClip protein;
    public AudioClip crashLanding;
    public AudioClip coin;
    public AudioClip landing;
    public AudioClip ouch;
    public AudioClip shield;
    public AudioClip birdFly;
    public AudioClip iceBreaking;

    public AudioClip yeppie_female;
    public AudioClip woo_cool_female;
    public AudioClip warm_female;
    public AudioClip citrus_female;
    public AudioClip vitamin_female;
    public AudioClip protein_female;
    public AudioClip ouch_female;
    public AudioClip shield_female;

    /// <summary>
    /// Both settings default to on; this default is what gets written when no save file exists yet.
    /// </summary>
    public AudioData audioData = new AudioData(true, true);

    // Start is called before the first frame update
    public void Start()
    {
        // The singleton is assigned in Start, not Awake, and a second copy destroys itself there.
        if (instance == null)
        {
            instance = this;
            audioData.isMusicOn = true;
            audioData.isSFXOn = true;

            // When a save file exists, FileSetup replaces the on/on defaults set above with the
            // saved values.
            FileSetup();

            // The loaded flags are pushed onto MenuManager's toggles and then read back, so
            // audioData ends up matching the toggles.
            MenuManager.instance.musicToggle.isOn = audioData.isMusicOn;
            MenuManager.instance.soundsToggle.isOn = audioData.isSFXOn;
            audioData.isMusicOn = MenuManager.instance.musicToggle.isOn;
            audioData.isSFXOn = MenuManager.instance.soundsToggle.isOn;

            backgroundSource.clip = backgroundMusic;
            skiSoundSource.clip = skiSoundEffect;

            if (audioData.isMusicOn)
            {
                backgroundSource.Play();
            }
            SaveLocalMethod();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each call creates a temporary GameObject with its own AudioSource and destroys it after 2
    /// seconds, so a clip longer than that stops early. This method does not check isSFXOn.
    /// </summary>
    public void PlaySFX(AudioClip clip, float volume = 1)
    {
        GameObject temp = new GameObject();
        temp.AddComponent<AudioSource>();
        temp.GetComponent<AudioSource>().PlayOneShot(clip, volume);
        Destroy(temp, 2);
    }

    /// <summary>
    /// The stored flag is inverted, while playback follows toggle.isOn; the result is saved right
    /// away.
    /// </summary>
    public void ChangeMusicStatus(Toggle toggle)
    {
        audioData.isMusicOn = !audioData.isMusicOn;

        if(toggle.isOn)
        {
            backgroundSource.Play();
        }
        else
        {
            backgroundSource.Stop();
        }
        SaveLocalMethod();
    }

    /// <summary>
    /// Only the flag changes and is saved; nothing stops sounds already playing.
    /// </summary>
    public void ChangeSFXStatus(Toggle toggle)
    {
        audioData.isSFXOn = !audioData.isSFXOn;

        SaveLocalMethod();
    }

    [System.Serializable]
    public struct AudioData
    {
        public bool isMusicOn;
        public bool isSFXOn;

        public AudioData(bool music = true, bool sfx = true)
        {
            isMusicOn = music;
            isSFXOn = sfx;
        }
    }

    public void FileSetup()
    {
        if (!File.Exists(DataPath()))
        {
            FileStream file = File.Create(DataPath());
            WriteAudioData(file);
            file.Close();
        }
        else if (File.Exists(DataPath()))
        {
            LoadLocalMethod();
        }
    }

    /// <summary>
    /// The file sits under Application.persistentDataPath, so it lasts between sessions.
    /// </summary>
    static private string DataPath()
    {
        return Application.persistentDataPath + "/ski-racer-audio-data";
    }

    /// <summary>
    /// File format is two booleans of one byte each, music first and then SFX; LoadLocalMethod
    /// reads them in the same order.
    /// </summary>
    private void WriteAudioData(FileStream file)
    {
        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(audioData.isMusicOn);
        writer.Write(audioData.isSFXOn);
        writer.Flush();
    }

    /// <summary>
    /// OpenOrCreate writes from the start of the file, overwriting its first two bytes.
    /// </summary>
    public void SaveLocalMethod()
    {
        FileStream file = File.Open(DataPath(), FileMode.OpenOrCreate);
        WriteAudioData(file);
        file.Close();
    }

    /// <summary>
    /// If the file is shorter than two bytes, ReadBoolean throws an EndOfStreamException.
    /// </summary>
    public void LoadLocalMethod()
    {
        FileStream file = File.Open(DataPath(), FileMode.Open);
        BinaryReader reader = new BinaryReader(file);
        AudioData loaded = new AudioData(true, true);
        loaded.isMusicOn = reader.ReadBoolean();
        loaded.isSFXOn = reader.ReadBoolean();
        audioData = loaded;
        file.Close();
    }

    private void OnApplicationQuit()
    {
        SaveLocalMethod();
    }
}
