/*
 * Writes an AudioClip to disk as a 16-bit PCM WAV file. The header is written first with a zero
 * length. The clip's floats are then read in blocks, scaled to shorts and appended, and finally
 * the stream is rewound and the header rewritten with the real length. The rate, channel and
 * stream fields are shared: SaveAudioFileRoutine sets them before WriteHeader and ConvertAndWrite
 * read them.
 */
using UnityEngine;
using System.IO;
using System;

public class SaveWav : MonoBehaviour
{

    /// <summary>
    /// Size of the header WriteHeader emits: 12 bytes for RIFF and WAVE, 24 for the fmt chunk, and
    /// 8 for the data id and size.
    /// </summary>
    const int headerSize = 44;
    /// <summary>
    /// Block size in interleaved floats. It divides evenly for mono or stereo, so i / channels in
    /// the loop lands on a frame start.
    /// </summary>
    const int bufferSize = 2048;

    public static float progress;
    int pintOutputRate;
    int pintChannels;

    /// <summary>
    /// Returns the path written, or string.Empty if any exception is thrown.
    /// </summary>
    public string Save(AudioClip clip)
    {
        try
        {
            string path = this.path;
            // A path without a .wav ending is used as a prefix and gets a timestamped file name
            // appended.
            if (!path.ToLower().EndsWith(".wav"))
            {
                path = path + DateTime.Now.ToString("rec_MM-dd-yy_hh-mm-ss") + ".wav";
            }

            // The result goes under a Music folder on the first storage root found.
            path = CombinePath(path);
            SaveAudioFileRoutine(clip, path);

            return path;
        }
        catch { }

        return string.Empty;
    }

    /// <summary>
    /// Writes to the given path unchanged, with no Music folder or timestamp, and silently swallows
    /// any exception.
    /// </summary>
    public void Save(AudioClip clip, string path)
    {
        try
        {
            SaveAudioFileRoutine(clip, path);
        }
        catch { }
    }

    string path = string.Empty;

    string CombinePath(string path)
    {
        return Path.Combine(GetAndroidMemoryCardPath() + "Music/", path);
    }

    string GetAndroidMemoryCardPath()
    {
        // Roots are tried in this order and the first existing one wins, with "/" as the fallback.
        if (Directory.Exists("/sdcard/"))
            return "/sdcard/";

        if (Directory.Exists("/storage/extSdCard/"))
            return "/storage/extSdCard/";

        if (Directory.Exists("/storage/sdcard0/"))
            return "/storage/sdcard0/";

        return "/";
    }

    FileStream fileStream;

    void SaveAudioFileRoutine(AudioClip clip, string path)
    {
        // Set before the header is written, because WriteHeader reads these fields.
        pintOutputRate = clip.frequency;
        pintChannels = clip.channels;

        try
        {
            fileStream = new FileStream(path, FileMode.Create);
            // The first pass writes length 0 as a placeholder so the sample data starts at byte
            // 44.
            WriteHeader();
        }
        catch (IOException e)
        {
            Debug.LogException(e);
        }

        // This is the total number of interleaved floats. With 5000 floats, the blocks are 2048,
        // 2048, then 904, since 4096 > 5000 - 2048.
        int totalWriteSampleSize = clip.samples * clip.channels;
        for (int i = 0; i < totalWriteSampleSize; i += bufferSize)
        {
            float[] samples;
            if (i > totalWriteSampleSize - bufferSize)
                samples = new float[totalWriteSampleSize - i];
            else
                samples = new float[bufferSize];

            // GetData's offset counts frames, so the float index is divided by channels: stereo i
            // = 2048 reads from frame 1024.
            clip.GetData(samples, i / clip.channels);
            ConvertAndWrite(samples);
        }

        // Now that the full length is known, the header is rewritten over the placeholder.
        long length = fileStream.Length;
        fileStream.Position = 0;
        WriteHeader(length);

        if (fileStream != null)
            fileStream.Close();

        SaveComplete(path);
    }

    public void SaveComplete(string path)
    {

    }

    void ConvertAndWrite(float[] dataSource)
    {

        short[] intData = new short[dataSource.Length * 2];

        byte[] bytesData = new byte[dataSource.Length * 2];

        // Floats in -1..1 map to -32767..32767, and the cast truncates, so 0.5 becomes 16383.
        int rescaleFactor = short.MaxValue;

        for (int i = 0; i < dataSource.Length; i++)
        {
            intData[i] = (short)(dataSource[i] * rescaleFactor);
            // Each short becomes two bytes in BitConverter's platform byte order, stored at i * 2.
            byte[] byteArr = BitConverter.GetBytes(intData[i]);
            byteArr.CopyTo(bytesData, i * 2);
        }

        fileStream.Write(bytesData, 0, bytesData.Length);
    }


    void WriteHeader(long length = 0)
    {
        fileStream.Seek(0, SeekOrigin.Begin);

        byte[] riff = System.Text.Encoding.UTF8.GetBytes("RIFF");
        fileStream.Write(riff, 0, 4);

        // The RIFF chunk size leaves out the 8 bytes of the RIFF id and this field.
        byte[] chunkSize = BitConverter.GetBytes(length - 8);
        fileStream.Write(chunkSize, 0, 4);

        byte[] wave = System.Text.Encoding.UTF8.GetBytes("WAVE");
        fileStream.Write(wave, 0, 4);

        byte[] fmt = System.Text.Encoding.UTF8.GetBytes("fmt ");
        fileStream.Write(fmt, 0, 4);

        // 16 is the size of the PCM fmt body that follows; format tag 1 means uncompressed PCM.
        byte[] subChunk1 = BitConverter.GetBytes(16);
        fileStream.Write(subChunk1, 0, 4);


        ushort channels = (ushort)pintChannels;
        ushort one = 1;

        byte[] audioFormat = BitConverter.GetBytes(one);
        fileStream.Write(audioFormat, 0, 2);

        byte[] numChannels = BitConverter.GetBytes(channels);
        fileStream.Write(numChannels, 0, 2);

        byte[] sampleRate = BitConverter.GetBytes(pintOutputRate);
        fileStream.Write(sampleRate, 0, 4);

        // The byte rate is the rate times 2 bytes per channel: 44100 Hz in stereo gives 176400.
        byte[] byteRate = BitConverter.GetBytes(pintOutputRate * channels * 2);
        fileStream.Write(byteRate, 0, 4);

        // Bytes per frame at 16 bits: stereo gives 4.
        ushort blockAlign = (ushort)(channels * 2);
        byte[] blockAlignData = BitConverter.GetBytes(blockAlign);
        fileStream.Write(blockAlignData, 0, 2);

        ushort bitsPerSample = 16;
        byte[] bitsPerSampleData = BitConverter.GetBytes(bitsPerSample);
        fileStream.Write(bitsPerSampleData, 0, 2);

        byte[] subChunk2 = System.Text.Encoding.UTF8.GetBytes("data");
        fileStream.Write(subChunk2, 0, 4);

        // The data size is the file length minus the 44 header bytes; the placeholder pass writes
        // it too, and the second pass overwrites it.
        byte[] subChunk2Size = BitConverter.GetBytes(length - headerSize);
        fileStream.Write(subChunk2Size, 0, 4);
    }

    public float GetEstimatedWavSizeMB(AudioClip clip)
    {
        // Counts 2 bytes per sample and leaves out the header: 441000 stereo samples give 1764000
        // bytes, about 1.68 MB.
        return clip.samples * clip.channels * 2 / 1024f / 1024f;
    }
}
