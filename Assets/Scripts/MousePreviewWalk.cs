using System.Collections.Generic;
using UnityEngine;

public class MousePreviewWalk : MonoBehaviour
{
    [SerializeField] private InputUpdate playerInput;
    [SerializeField] private MapEntity myEntity;
    [SerializeField] private SpriteRenderer markPrefab;

    [SerializeField] private Sprite walkDotActive;
    [SerializeField] private Sprite walkDotOff;

    private List<SpriteRenderer> markPool = new List<SpriteRenderer>();
    private int maxPreview = 10;

    private bool hide = false;

#if UNITY_EDITOR
    private void OnValidate()
    {
        if (playerInput == null)
        {
            playerInput = GetComponent<InputUpdate>();
        }
        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
        }
    }

    [System.Serializable]
    private struct DirectionMapping
    {
        public Vector3Int direction;
        public Sprite sprite;
    }
#endif

    private interface StateMachineContext
    {
        void SetState(WalkMarkState markState);
    }

    private interface WalkMarkState
    {
        void EnterState(StateMachineContext context);
        void ExitState(StateMachineContext context);
        void TriggerWalk(StateMachineContext context);
        void TriggerAim(StateMachineContext context);
        void TriggerIdle(StateMachineContext context);
    }


    private void Start()
    {
        for (int i = 0; i < maxPreview; i++)
        {
            SpriteRenderer sprite = Instantiate(markPrefab);
            markPool.Add(sprite);
            sprite.enabled = false;
        }
        playerInput.OnInputSchemeChanged += ChangedInput;
    }
    private void OnDestroy()
    {
        playerInput.OnInputSchemeChanged -= ChangedInput;
    }
    private void ChangedInput(InputScheme newSheme)
    {
        if (newSheme == InputScheme.MouseAndKeyboard)
        {
            foreach (SpriteRenderer sprite in markPool)
            {
                sprite.enabled = true;
            }
            hide = false;
            return;
        }
        foreach (SpriteRenderer sprite in markPool)
        {
            sprite.enabled = false;
        }
        hide = true;

    }

    private void Update()
    {
        if (hide)
        {
            return;
        }
        int curIndex = 0;
        Vector3Int currentPos = myEntity.GetTilePos();
        CustomStructs.CustomInput playerInputData = playerInput.GetInput();
        foreach (Vector3Int walkPos in GetFutureWalkPositions(currentPos, playerInputData.MouseWorldPosition))
        {
            SpriteRenderer sprite = markPool[curIndex];
            sprite.enabled = true;

            sprite.transform.position = walkPos;

            if (AttackZoneManager.instance.DangerForPlayer(walkPos) && GameSettings.difficulty == GameSettings.Difficulty.Normal)
            {
                markPool[curIndex].color = Color.red;
            }
            else
            {
                markPool[curIndex].color = Color.white;
            }


            curIndex++;
        }
        for (int i = curIndex; i < markPool.Count; i++)
        {
            markPool[i].enabled = false;
        }
    }
    #region Private Methods

    private IEnumerable<Vector3Int> GetFutureWalkPositions(Vector3Int currentPos, Vector3 mousePos)
    {
        int targetXDist = Mathf.RoundToInt(mousePos.x - currentPos.x);
        int targetZDist = Mathf.RoundToInt(mousePos.z - currentPos.z);

        Vector3 targetDistance = (mousePos - currentPos);

        Vector3Int walkDir = VectorHelper.Get90DegreeDirection(targetDistance);

        Vector3Int walkPos = currentPos;
        for (int i = 0; i < maxPreview; i++)
        {
            Vector3Int newPos = walkPos + walkDir;
            int distX = newPos.x - currentPos.x;
            int distZ = newPos.z - currentPos.z;

            bool xOverExceeded = Mathf.Abs(distX) > Mathf.Abs(targetXDist);
            bool zOverExceeded = Mathf.Abs(distZ) > Mathf.Abs(targetZDist);
            if (xOverExceeded || zOverExceeded)
            {
                yield break;
            }

            bool isGrounded = MapManager.instance.IsGrounded(newPos);
            bool isWalkable = MapManager.instance.IsWalkable(newPos);
            if (isGrounded && isWalkable)
            {
                walkPos = newPos;
                yield return newPos;
            }
            else
            {
                yield break;
            }
        }
    }

    #endregion
}
