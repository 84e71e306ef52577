using UnityEngine;

namespace BulletHell
{
    /// <summary>
    /// The pieces a laser beam (FXStream) is built from: start (with its background), a repeated
    /// middle segment, the end, and the hit flash where it stops.
    /// </summary>
    [System.Serializable]
    public class LaserSetup
    {
        public GameObject startPrefab;
        public GameObject startBgPrefab;
        public GameObject middlePrefab;
        public GameObject endPrefab;
        public GameObject hitPrefab;
    }
}
