/*
 * Loads the UI scene additively on Awake and keeps a handle to the Islands scene as the merge
 * target. Merge waits for three end-of-frame points and then folds up to two more loaded scenes
 * into the target. It also unloads Splash if that scene is loaded and notifies InstancedRenderer.
 * Ctrl+R reloads Splash alone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameLoader : MonoBehaviour {
	public Scene _master;

	//Global
	public static GameLoader Instance;

	protected void Awake() {
		Instance = this;
		_master = SceneManager.GetSceneByName("Islands");
		Load();
	}

	public void Load() {
		SceneManager.LoadScene("UI", LoadSceneMode.Additive);
	}

	public void LoadAdditional() {
		SceneManager.LoadScene("Islands_Details", LoadSceneMode.Additive);
	}


	public void SetMaster() {
		SceneManager.SetActiveScene(_master);
	}

	private void Update() {
		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.R)) {
			SceneManager.LoadScene("Splash", LoadSceneMode.Single);
		}
	}

	[ContextMenu("Merge Manual")]
	public void MergeAllScenes() {
		// Each merge removes the scene at index 1, so the second check merges whatever scene has
		// moved into that slot.
		if(SceneManager.sceneCount > 1) {
			SceneManager.MergeScenes(SceneManager.GetSceneAt(1), _master);
		}
		if(SceneManager.sceneCount > 1) {
			SceneManager.MergeScenes(SceneManager.GetSceneAt(1), _master);
		}
		if(SceneManager.GetSceneByName("Splash").isLoaded) {
			SceneManager.UnloadScene("Splash");

		}
		InstancedRenderer.DetailsSceneLoaded();
	}

	public void Merge() {
		StartCoroutine(Delay());
	}

	private IEnumerator Delay() {
		var wait = new WaitForEndOfFrame();
		yield return wait;
		yield return wait;
		yield return wait;
		MergeAllScenes();
	}

}
