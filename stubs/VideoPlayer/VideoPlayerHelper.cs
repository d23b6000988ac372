// Stand-in for the phone's video player (a device): it opens the film, reads its width, height and
// length from the MP4 headers (tkhd, mvhd), and keeps playing, paused or stopped on game time,
// looping when asked. It draws no frames; Films lists what `dump` shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class VideoPlayerHelper
{
    public enum MediaState { REACHED_END, PAUSED, STOPPED, PLAYING, READY, NOT_READY, ERROR }

    public static readonly List<VideoPlayerHelper> Films = new List<VideoPlayerHelper>();
    public string Path { get; private set; }
    public bool Looping;
    int width, height;
    float length, position, startedAt;
    MediaState state = MediaState.NOT_READY;

    public bool Load(string path)
    {
        Unload();
        Path = path;
        try
        {
            using (var f = File.OpenRead(path)) ReadBoxes(f, f.Length);
            if (width == 0 || height == 0) throw new InvalidDataException("no video track");
            state = MediaState.READY;
            Films.Add(this);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("VideoPlayer: cannot open " + path + ": " + e.Message);
            state = MediaState.ERROR;
            return false;
        }
    }

    // Walks the MP4 boxes: moov/mvhd gives the length, moov/trak/tkhd the picture's size.
    void ReadBoxes(Stream s, long end)
    {
        var r = new BinaryReader(s);
        while (s.Position + 8 <= end)
        {
            long start = s.Position;
            long size = BE(r.ReadBytes(4));
            string type = new string(r.ReadChars(4));
            if (size == 1) size = BE(r.ReadBytes(8));
            else if (size == 0) size = end - start;
            if (size < 8) return;
            if (type == "moov" || type == "trak") ReadBoxes(s, start + size);
            else if (type == "mvhd")
            {
                int version = r.ReadByte(); r.ReadBytes(3);
                r.ReadBytes(version == 1 ? 16 : 8);
                long scale = BE(r.ReadBytes(4)), duration = BE(r.ReadBytes(version == 1 ? 8 : 4));
                length = scale == 0 ? 0 : (float)duration / scale;
            }
            else if (type == "tkhd")
            {
                s.Position = start + size - 8;
                int w = (int)(BE(r.ReadBytes(4)) >> 16), h = (int)(BE(r.ReadBytes(4)) >> 16);
                if (w > 0 && h > 0) { width = w; height = h; }
            }
            s.Position = start + size;
        }
    }
    static long BE(byte[] b) => b.Aggregate(0L, (a, x) => (a << 8) | x);

    public void Unload()
    {
        Films.Remove(this);
        state = MediaState.NOT_READY;
    }
    public int GetVideoWidth() => width;
    public int GetVideoHeight() => height;
    public float GetCurrentPosition()
    {
        if (state != MediaState.PLAYING) return position;
        float p = position + Time.time - startedAt;
        return Looping && length > 0 ? p % length : Math.Min(p, length);
    }
    public MediaState GetStatus()
    {
        if (state == MediaState.PLAYING && !Looping && position + Time.time - startedAt >= length)
        {
            position = length;
            state = MediaState.REACHED_END;
        }
        return state;
    }
    public bool Play(bool fullScreen, float seekPosition)
    {
        if (state == MediaState.ERROR || state == MediaState.NOT_READY) return false;
        if (GetStatus() == MediaState.REACHED_END) position = 0;
        if (seekPosition >= 0) position = seekPosition;
        startedAt = Time.time;
        state = MediaState.PLAYING;
        // In Vuforia's sample helper a full-screen play hands the film to the phone's own player;
        // here fullScreen only changes the log line, and playback keeps the same state and timing
        // either way.
        Debug.Log("VideoPlayer: play " + System.IO.Path.GetFileName(Path) + (fullScreen ? " full screen" : ""));
        return true;
    }
    public bool Pause()
    {
        if (GetStatus() != MediaState.PLAYING) return false;
        position = GetCurrentPosition();
        state = MediaState.PAUSED;
        return true;
    }
    public bool Stop()
    {
        if (state == MediaState.ERROR || state == MediaState.NOT_READY) return false;
        position = 0;
        state = MediaState.STOPPED;
        return true;
    }
    public override string ToString() => "film " + Path + " " + GetStatus() + " " + GetCurrentPosition().ToString("F1") + "/" + length.ToString("F1") + "s";
}
