using System;
using UnityEngine;

/// <summary>
/// Plays named clips on a timeline of its own (there is no animation system here): each clip has a
/// length, an optional action time and a loop flag. Handlers may start another clip while an event
/// fires; the rest of that frame's events are then dropped.
/// </summary>
public class AnimationHelper : MonoBehaviour
{
    [Serializable]
    public struct Clip
    {
        public string key;
        public float length;
        /// <summary>
        /// Time of OnActionAnimation; 0 or less: the clip has none.
        /// </summary>
        public float action_time;
        public bool loop;

        public Clip(string _key, float _length, float _action_time, bool _loop)
        {
            key = _key;
            length = _length;
            action_time = _action_time;
            loop = _loop;
        }
    }

    #region Editor
    [SerializeField]
    private Clip[] clips =
    {
        new Clip("idle", 1f, 0f, true),
        new Clip("walk", 0.8f, 0f, true),
        new Clip("attack", 0.6f, 0.3f, true),
        new Clip("die", 1f, 0f, false),
    };
    #endregion

    public event Action OnStartAnimation, OnActionAnimation, OnEndAnimation;

    #region Private Var
    private Clip clip_current;
    private bool is_playing = false;
    private bool is_action_done = false;
    private float time_current = 0;
    private float speed = 1;
    /// <summary>
    /// Raised by each PlayAnimation, so Update can tell that a handler started another clip.
    /// </summary>
    private int play_count = 0;
    #endregion

    /// <summary>
    /// Starts the clip of that key at time 0 (one track only: track is not used).
    /// </summary>
    public void PlayAnimation(string key, int track)
    {
        play_count++;
        is_playing = false;
        int index = Array.FindIndex(clips, c => c.key == key);
        if (index < 0)
        {
            Debug.LogWarning("AnimationHelper: no clip " + key);
            return;
        }

        clip_current = clips[index];
        time_current = 0;
        is_action_done = false;
        is_playing = true;
        OnStartAnimation?.Invoke();
    }

    public void SetSpeed(float _speed)
    {
        speed = _speed;
    }

    private void Update()
    {
        if (!is_playing) return;

        time_current += Time.deltaTime * speed;
        int count = play_count;

        // A fast clip may pass several points in one frame; the bound guards a zero length.
        for (int i = 0; i < 100 && is_playing; i++)
        {
            if (!is_action_done && clip_current.action_time > 0 && time_current >= clip_current.action_time)
            {
                is_action_done = true;
                OnActionAnimation?.Invoke();
                if (count != play_count) return;
                continue;
            }

            if (time_current < clip_current.length) return;

            OnEndAnimation?.Invoke();
            if (count != play_count) return;

            if (!clip_current.loop)
            {
                time_current = clip_current.length;
                is_playing = false;
                return;
            }

            time_current = clip_current.length > 0 ? time_current - clip_current.length : 0;
            is_action_done = false;
            OnStartAnimation?.Invoke();
            if (count != play_count) return;
        }
    }
}
