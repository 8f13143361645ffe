/*
 * Drives the in-game canvas. On start it initialises missions and picks a random music track.
 * LoadLocation stores a zero-based location index, which the loading coroutine uses to pick the
 * skybox and the scene to load additively behind a loading popup; the coroutine then sets what the
 * bike moves and starts the bike. UnloadLocation covers the screen before removing the scene, and
 * Continue resumes a run after a finish.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class GameCanvasScript : Game
{
    public CanvasGroup TopPanel;
    public CanvasGroup BottomPanel;
    public PostEffectsBase blur;
    public Image brokenGlass;

    public Material[] skyboxes;

    public NTMusic music;
    public AudioClip[] musics;

    public CanvasGroup loadingPopup;

    public int currentLocation = -1;

    override protected void Start()
    {
        base.Start();
        MissionManager.instance.Init();

        // Integer Random.Range excludes its upper bound, so any index from 0 to musics.Length - 1
        // can be chosen.
        music.SetAudioClip(musics[UnityEngine.Random.Range(0, musics.Length)]);
    }

    override protected void Update()
    {
        base.Update();
    }

    public void LoadLocation()
    {
        // Level locations are one-based while the arrays are zero-based, so location 3 selects
        // skyboxes[2] and Main.sceneLocations[2].
        LoadLocation(LevelManager.instance.currentLevelInfo.location - 1);
    }

    public void LoadLocation(int _idLocation)
    {
        currentLocation = _idLocation;
        StartCoroutine(ELoadLocation());
    }

    public IEnumerator ELoadLocation()
    {
        loadingPopup.alpha = 1f;
        RenderSettings.skybox = skyboxes[currentLocation];
        // Additive mode keeps the current scene loaded alongside the location scene.
        AsyncOperation loadLevel = SceneManager.LoadSceneAsync(Main.sceneLocations[currentLocation], LoadSceneMode.Additive);
        while (!loadLevel.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (loadLevel.isDone)
        {
            Time.timeScale = 1f;
            LeanTween.alphaCanvas(loadingPopup, 0f, 1f).setOnComplete(delegate ()
            {
                loadingPopup.blocksRaycasts = false;
            });

            // targetMove is set to the bike's own transform when the player moves, and to the
            // map's transform when the map moves.
            switch (EndlessMap.instance.currentTypeMove)
            {
                case EndlessMap.TypeMove.player:
                    BikeController.instance.targetMove = BikeController.instance.gameObject.transform;
                    break;

                case EndlessMap.TypeMove.map:
                    BikeController.instance.targetMove = EndlessMap.instance.gameObject.transform;
                    break;
            }

            BikeController.instance.canDistance = true;
            BikeController.instance.Init();
        }
        yield return null;
    }

    public void UnloadLocation()
    {
        LeanTween.alphaCanvas(loadingPopup, 1f, 1f).setOnComplete(delegate ()
        {
            loadingPopup.blocksRaycasts = true;
            // The scene to remove is taken from LevelManager's current level, not from
            // currentLocation.
            SceneManager.UnloadScene(Main.sceneLocations[LevelManager.instance.currentLevelInfo.location - 1]);
            Debug.Log(string.Format("Уровень {0}, локация {1} выгружена", LevelManager.instance.currentLevel, LevelManager.instance.currentLevelInfo.location - 1));
        });
    }

    public void Continue(bool _minusLife)
    {
        // Life is decremented only while it stays non-negative; at 0 the continue still goes ahead
        // without a decrement.
        if(_minusLife && GameProfile.instance.life - 1 >= 0)
        {
            GameProfile.instance.life--;
        }
        
        BikeController.instance.Reset();
        MissionManager.instance.ContinueTime();
        CloseFinish();
    }
}
