// Stand-in for Photon PUN's PhotonHandler (game server, in-process): a hidden object on the player loop that delivers the server's answers on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Photon.Pun {
    public class PhotonHandler : MonoBehaviour {
        static PhotonHandler _instance;
        static readonly List<KeyValuePair<int, Action>> _answers = new List<KeyValuePair<int, Action>>();

        internal static void NextFrame(Action answer) {
            if (_instance == null) {
                var go = new GameObject("PhotonMono");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<PhotonHandler>();
            }
            _answers.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
        }

        void OnDestroy() {
            _answers.Clear();
            PhotonNetwork.Drop();
        }

        void Update() {
            int frame = Time.frameCount;
            var due = _answers.FindAll(a => a.Key < frame);
            _answers.RemoveAll(a => a.Key < frame);
            foreach (var answer in due) {
                answer.Value();
            }
        }
    }
}
