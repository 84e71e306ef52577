/*
 * Component holding a PlayableDirector reference assigned through the Inspector.
 */
using JalveNor.Types;
using UnityEngine;
using UnityEngine.Playables;

public class PauseTimeline : MonoBehaviour
{
    [SerializeField] PlayableDirector playableDirector;
}
