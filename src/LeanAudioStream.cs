using UnityEngine;

// Use this class to stream audio into a .wav / AudioClip via some source
public class LeanAudioStream
{
    public int position;
    public AudioClip audioClip;
    public float[] audioArr;

    public LeanAudioStream(float[] audioArr)
    {
        this.audioArr = audioArr;
    }

    /// <summary>
    /// Fills all of data from audioArr starting at position and advances it; audioArr needs
    /// position + data.Length samples.
    /// </summary>
    public void OnAudioRead(float[] data)
    {
        int count = 0;
        while (count < data.Length)
        {
            data[count] = audioArr[position];
            position++;
            count++;
        }
    }

    /// <summary>
    /// The next read starts from newPosition.
    /// </summary>
    public void OnAudioSetPosition(int newPosition)
    {
        position = newPosition;
    }
}
