using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Kept across scenes: loads a scene behind its panel and runs the registered events around the load.
/// </summary>
public class LoadingManager : Singleton<LoadingManager>
{
    [SerializeField] private GameObject panel;
    [SerializeField] private Text text_message;

    private Action on_start;
    private Action on_end;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        if (panel != null) panel.SetActive(false);
    }

    /// <summary>
    /// The events of the next Execute.
    /// </summary>
    public LoadingManager RegisterEvent(Action onStart, Action onEnd)
    {
        on_start = onStart;
        on_end = onEnd;
        return this;
    }

    /// <summary>
    /// is_show_panel: the panel shows with the message while loading. is_hide_on_end: the panel is
    /// hidden once the scene is loaded (else it stays until a later Execute hides it).
    /// </summary>
    public LoadingManager Execute(string scene, bool is_show_panel, bool is_hide_on_end, string message)
    {
        if (panel != null)
        {
            panel.SetActive(is_show_panel);
            if (text_message != null) text_message.text = message;
        }

        Action start = on_start;
        Action end = on_end;
        on_start = null;
        on_end = null;

        start?.Invoke();
        StartCoroutine(Loading(scene, end, is_hide_on_end));
        return this;
    }

    /// <summary>
    /// The scene loads at the end of this frame; onEnd runs in a later frame, once it is the active scene.
    /// </summary>
    private IEnumerator Loading(string scene, Action onEnd, bool is_hide_on_end)
    {
        SceneManager.LoadScene(scene);
        do yield return null;
        while (SceneManager.GetActiveScene().name != scene);
        onEnd?.Invoke();
        if (is_hide_on_end && panel != null) panel.SetActive(false);
    }
}
