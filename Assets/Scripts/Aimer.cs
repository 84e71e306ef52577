/*
 * Keeps a pool of aim marker objects indexed by aimerID and shows a marker at a grid position on
 * request or hides it again. It hides the whole pool when the enemy's damage handler reports it
 * destroyed.
 */
using Array2DEditor;
using JalveNor.Types;
using Stats.Spawn;
using System.Collections.Generic;
using UnityEngine;

public class Aimer : MonoBehaviour {

  [SerializeField] GameObject aimPrefab;
  [SerializeField] DamageHandlerEnemy damageHandlerEnemy; // zum verstecken wenn tot

  List<GameObject> aimPool = new List<GameObject>();

  void OnValidate() {
    if (damageHandlerEnemy == null) {
      damageHandlerEnemy = GetComponent<DamageHandlerEnemy>();
    }
    if (damageHandlerEnemy == null) {
      Debug.LogError("Need to attach a DamageHandler Enemy to " + transform.name);
    }
  }

  void Awake() { 
    damageHandlerEnemy.OnDestroyed += HideAll;
  }

  void OnDestroy() {
    damageHandlerEnemy.OnDestroyed -= HideAll;
  }

  public void SetAim(Vector3Int aimPos, int aimerID) {
    // wenn nicht im aimpool dann aufstocken
    if (aimerID >= aimPool.Count) {
      // Adds aimerID + 1 markers whatever the current count. An empty pool with id 2 gains 3, and
      // a pool of 3 with id 4 gains 5, so index aimerID always exists afterwards.
      for (int i = aimerID + 1, n = 0; n < i; n ++) {
        GameObject instAimPref = Instantiate(aimPrefab);
        aimPool.Add(instAimPref);
        instAimPref.SetActive(false);
      }
    }

    aimPool[aimerID].transform.position = aimPos;
    aimPool[aimerID].SetActive(true);
  }

  public void ResetAim(int aimerID) {
    aimPool[aimerID].SetActive(false);
  }

  void HideAll() {
    foreach (GameObject i in aimPool) {
      i.SetActive(false);
    }
  }
}
