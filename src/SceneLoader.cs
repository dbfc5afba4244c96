/*
 * Loads one or more scenes behind a dedicated Loading scene and reports percent progress. A
 * coroutine first switches to Loading, then loads each requested scene additively while updating
 * Progress. It fades a tagged cover in, lets the held activations finish, unloads Loading, resets
 * its state and fades the cover out. Starting a new Load stops the running coroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Garmerel.Utils;
using UnityEngine.UI;

public class SceneLoader : Singleton<SceneLoader>
{
    /// <summary>
    /// Percent from 0 to 100, updated every frame while loading.
    /// </summary>
    private float _progress;
    private int _currentIndex;
    private string _currentLoadingScene;

    
    private string[] _pendingScenes;

    public string CurrentLoadingScene
    {
        get { return _currentLoadingScene; }
    }

    public float Progress
    {
        get { return _progress; }
    }

    private IEnumerator _currentProcess;
    
    // ReSharper disable once InconsistentNaming
    private AsyncOperation[] _sceneLoadinOperations;

    public void Load(params string[] scenes)
    {
        if (_currentProcess != null)
        {
            // Stopping the old coroutine halts only its remaining steps; any scene operation it
            // already began keeps running.
            StopCoroutine(_currentProcess);
        }

        _currentProcess = Loading(scenes);
        StartCoroutine(_currentProcess);
    }

    private IEnumerator Loading(params string[] scenes)
    {
        if(scenes.Length == 0)
            throw new Exception("Scenes must be not empty!");
        
        _progress = 0f;
        _currentIndex = 0;
        _pendingScenes = scenes;
        
        // Each scene gets an equal share; with 3 scenes, each is worth about 33.3 percent.
        var progressPerScene = 100.0f/_pendingScenes.Length;
        // The single-mode load of Loading replaces the current scenes before the requested ones
        // are added.
        yield return SceneManager.LoadSceneAsync("Loading");

        // Requesting Loading as the first scene skips all additive work and just completes.
        if (_pendingScenes[0] != "Loading")
        {
            _sceneLoadinOperations = new AsyncOperation[_pendingScenes.Length];
            var currentIndex = 0;
            while (currentIndex < _pendingScenes.Length)
            {
                _currentLoadingScene = _pendingScenes[currentIndex];
                var sceneAsync = SceneManager.LoadSceneAsync(_currentLoadingScene, LoadSceneMode.Additive);
                // Only the last scene's activation is held back until the cover is in: a later
                // load queues behind a held one and would never progress.
                sceneAsync.allowSceneActivation = currentIndex < _pendingScenes.Length - 1;
                _sceneLoadinOperations[currentIndex] = sceneAsync;
                while (sceneAsync.progress < 0.9f)
                {
                    // Example: the second of three scenes at async progress 0.45 gives
                    // (0.45/0.9)*33.3 + 1*33.3 = 50.
                    _progress = ((sceneAsync.progress / 0.9f) * progressPerScene) + (currentIndex * progressPerScene);
                    // Yielding a bool only waits one frame.
                    yield return sceneAsync.progress == 0.9f;
                }

                currentIndex++;
            }

            // Progress is held just under 100 until activation and cleanup finish.
            _progress = 99.9f;
            // The screen is covered before the held scene activates so the switch is hidden.
            yield return FadeIn();
            if (_sceneLoadinOperations != null)
            {
                foreach (var loadedScene in _sceneLoadinOperations)
                {
                    loadedScene.allowSceneActivation = true;
                    while (!loadedScene.isDone)
                    {
                        yield return loadedScene.isDone;
                    }
                }

                _sceneLoadinOperations = null;
            }

            // Loading is unloaded only after every requested scene is done.
            yield return SceneManager.UnloadSceneAsync("Loading");
            CompleteLoading();
            yield return FadeOut();
            yield break;
        }
        CompleteLoading();
    }

    private void CompleteLoading()
    {
        // Resets all loading state; clearing _currentProcess means a later Load no longer stops
        // this coroutine while it fades out.
        _progress = 100;
        _currentLoadingScene = string.Empty;
        _currentIndex = 0;
        _pendingScenes = null;
        _currentProcess = null;
    }

    private IEnumerator FadeIn()
    {
        // Without an object tagged Cover, the fade is skipped after one frame; a Cover object must
        // carry an Image.
        var cover = GameObject.FindGameObjectWithTag("Cover");
        if (cover != null)
        {
            var coverImage = cover.GetComponent<Image>();
            var tmpColor = coverImage.color;
            tmpColor.a = 0f;
            coverImage.color = tmpColor;

            // Alpha rises by 0.05 every 0.02 seconds, so reaching 0.99 takes 20 steps, about 0.4
            // seconds.
            while (coverImage.color.a < 0.99f)
            {
                yield return new WaitForSeconds(0.02f);
                var targetColor = coverImage.color;
                targetColor.a += 0.05f;
                coverImage.color = targetColor;
            }
        }
        else
        {
            yield return true;
        }
    }
    
    private IEnumerator FadeOut()
    {
        var cover = GameObject.FindGameObjectWithTag("Cover");
        if (cover != null)
        {
            var coverImage = cover.GetComponent<Image>();
            var tmpColor = coverImage.color;
            tmpColor.a = 1f;
            coverImage.color = tmpColor;

            while (coverImage.color.a > 0f)
            {
                yield return new WaitForSeconds(0.02f);
                var targetColor = coverImage.color;
                targetColor.a -= 0.05f;
                coverImage.color = targetColor;
            }
        }
        else
        {
            yield return true;
        }
    }
}
