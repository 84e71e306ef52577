/*
 * Keeps the list of enemies whose stat labels are shown and tracks which of them is selected. On
 * Start and on each subscribed game event, it syncs its list with DriverLinearv02's EnemieList,
 * drops enemies that are inactive or outside a rectangle around the player, pushes the list to
 * ShowEnemyStatsVisualManager and re-applies the selection. selectionID is shared state: it
 * indexes both currentEnemies and the label array, and it is moved by scroll or buttons during
 * Gameplay or set by a label click. Selecting an enemy turns on its ShowAllEnemyInfos and raises
 * NewEnemySlected whenever the selected enemy changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class ShowEnemyStatsManager : MonoBehaviour
{
    /// <summary>
    /// Looked up once in Start; its EnemieList is the reference list that every refresh syncs
    /// against.
    /// </summary>
    DriverLinearv02 worldDriver;

    public List<DrivenBehaviour> currentEnemies;

    /// <summary>
    /// Half-widths of the rectangle around the player, compared with strict less-than, so an enemy
    /// exactly 12 units away on X is dropped.
    /// </summary>
    float maxDistanceX = 12;
    float maxDistanceZ = 8;

    /// <summary>
    /// Not clamped when the list shrinks; Select simply ignores an out-of-range value.
    /// </summary>
    int selectionID;

    /// <summary>
    /// Remembered so that its ShowAllEnemyInfos can be switched off when the selection moves
    /// elsewhere.
    /// </summary>
    DrivenBehaviour currentHighlightedEnemy;

    [SerializeField] Transform player;
    [SerializeField] InputActionReference scrollInput;
    [SerializeField] InputActionReference scrollUpButton;
    [SerializeField] InputActionReference scrollDownButton;

    [SerializeField] ShowEnemyStatsVisualManager showEnemyStatsVisualManager;
    /// <summary>
    /// Starts true, so input works before the first state change arrives.
    /// </summary>
    bool isActive = true;
    private void Start()
    {
        worldDriver = FindAnyObjectByType<DriverLinearv02>();
        // A copy is made so that later removals never touch the driver's own list.
        currentEnemies = new List<DrivenBehaviour>(worldDriver.EnemieList);
        RemoveEnemiesToFarOrInactiveSitchOfInfos(ref currentEnemies, player.transform.position, maxDistanceX, maxDistanceZ);

        // Events
        GameEventManager.instance.OnRewind += UpdateLabels;
        GameEventManager.instance.OnPlayerMadeStep += UpdateLabels;
        GameEventManager.instance.OnWorldFinished += UpdateLabels;

        GameEventManager.instance.OnStateChanged += OnGameStateChanged;
        GameEventManager.instance.OnEnemyFalls += GameEventManager_OnEnemyKilled;
        GameEventManager.instance.OnCombatStarted += UpdateLabels;
        GameEventManager.instance.OnEnemyStatsLabelWasClicked += UpdateAndSelect;


        UpdateLabels();
    }

    private void OnDestroy()
    {
        // Events
        GameEventManager.instance.OnPlayerMadeStep -= UpdateLabels;
        GameEventManager.instance.OnRewind -= UpdateLabels;
        GameEventManager.instance.OnWorldFinished -= UpdateLabels;
        GameEventManager.instance.OnStateChanged -= OnGameStateChanged;
        GameEventManager.instance.OnEnemyFalls -= GameEventManager_OnEnemyKilled;
        GameEventManager.instance.OnCombatStarted -= UpdateLabels;
        GameEventManager.instance.OnEnemyStatsLabelWasClicked -= UpdateAndSelect;

    }

    /// <summary>
    /// Label i always displays currentEnemies[i], so the clicked label's id can be used directly as
    /// the selection index.
    /// </summary>
    void UpdateAndSelect(int labelID)
    {
        selectionID = labelID;
        UpdateLabels();
    }
    /// <summary>
    /// The killed object is not needed, because the sync in UpdateLabels drops any enemy the driver
    /// no longer lists.
    /// </summary>
    private void GameEventManager_OnEnemyKilled(GameObject killed)
    {
        UpdateLabels();
    }

    /// <summary>
    /// Sync comes before the filter so that enemies coming back into range or becoming active are
    /// re-added first and then tested again.
    /// </summary>
    void UpdateLabels()
    {
        //update currentlist with any possible enemyis from the worldDrivers static enemylist
        this.SyncEnemies(ref currentEnemies, worldDriver.EnemieList);
        RemoveEnemiesToFarOrInactiveSitchOfInfos(ref currentEnemies, player.transform.position, maxDistanceX, maxDistanceZ);
        showEnemyStatsVisualManager.UpdateActiveEnemies(currentEnemies, selectionID);

        Select(selectionID);
    }
    private void Update()
    {
        if (!isActive)
        {
            return;
        }

        // A positive scroll value counts as up and a negative one as down, so each frame moves the
        // selection by at most one step.
        float scrollY = scrollInput.action.ReadValue<Vector2>().y;

        if (scrollY > 0 || scrollUpButton.action.WasPerformedThisFrame())
        {

            // Wraps forward, e.g. with 3 enemies, 2 becomes 3 and then 0; with an empty list the
            // value stays at 0.
            selectionID++;
            if (selectionID >= currentEnemies.Count)
            {
                selectionID = 0;
            }
            Select(selectionID);
            showEnemyStatsVisualManager.UpdateActiveEnemies(currentEnemies, selectionID);
        }
        else if (scrollY < 0 || scrollDownButton.action.WasPerformedThisFrame())
        {
            selectionID--;
            if (selectionID < 0)
            {
                // With an empty list this gives -1, which Select treats as no entry.
                selectionID = (currentEnemies.Count - 1);
            }
            Select(selectionID);
            showEnemyStatsVisualManager.UpdateActiveEnemies(currentEnemies, selectionID);
        }
    }

    void Select(int id)
    {
        // When the id is out of range, the previous enemy's info is hidden, but
        // currentHighlightedEnemy keeps its reference.
        bool hasEntry = id < currentEnemies.Count && id >= 0;

        // Unity's bool conversion of a component is false for a destroyed object, so a destroyed
        // highlight is skipped here.
        if (!hasEntry && currentHighlightedEnemy)
        {
            currentHighlightedEnemy?.GetComponent<ShowAllEnemyInfos>()?.ShowAll(false);
        }

        if (!hasEntry)
        {
            return;
        }

        DrivenBehaviour newHighlight = currentEnemies[id];

        // The event fires only when the selected enemy changes, so repeated refreshes of the same
        // selection stay silent.
        if (newHighlight != currentHighlightedEnemy)
        {
            currentHighlightedEnemy?.GetComponent<ShowAllEnemyInfos>()?.ShowAll(false);

            GameEventManager.instance.NewEnemySlected(newHighlight.gameObject);
        }

        currentHighlightedEnemy = newHighlight;

        currentHighlightedEnemy.GetComponent<ShowAllEnemyInfos>()?.ShowAll(true);


        //check if is still valid - happens when an enemie goes out of scope!
        if (currentHighlightedEnemy != null)
        {
            if (!currentEnemies.Contains(currentHighlightedEnemy))
            {
                currentHighlightedEnemy.GetComponent<ShowAllEnemyInfos>()?.ShowAll(false);

                currentHighlightedEnemy = null;
            }
        }
    }
    /// <summary>
    /// Removes every enemy that is inactive or outside either bound and hides its info first. E.g.
    /// with the player at the origin, an enemy at (5, 0, 9) passes on X but fails on Z because 9 is
    /// not below 8.
    /// </summary>
    void RemoveEnemiesToFarOrInactiveSitchOfInfos(ref List<DrivenBehaviour> drivenBehaviours, Vector3 pos, float maxDistanceX, float maxDistanceZ)
    {
        for (int i = drivenBehaviours.Count - 1; i >= 0; i--) // Go backwards to safely remove items
        {
            bool isInactive = !drivenBehaviours[i].GetIsActive();
            bool withinX = Mathf.Abs(drivenBehaviours[i].transform.position.x - pos.x) < maxDistanceX;
            bool withinZ = Mathf.Abs(drivenBehaviours[i].transform.position.z - pos.z) < maxDistanceZ;

            if ((!withinX || !withinZ) || isInactive)
            {
                drivenBehaviours[i].GetComponent<ShowAllEnemyInfos>()?.ShowAll(false);

                drivenBehaviours.Remove(drivenBehaviours[i]);
            }

        }
    }

    /// <summary>
    /// Makes _currentList hold the same members as the reference list: retained items keep their
    /// order and new ones are appended. E.g. [A,B,C] against [B,C,D] becomes [B,C,D], so
    /// selectionID 1 now points at C instead of B. A repeated item in the reference list is added
    /// only once.
    /// </summary>
    void SyncEnemies<T>(ref List<T> _currentList, List<T> _listToComperWith)
    {
        //loop through currentlist and remove if it is not in the other list
        for (int i = _currentList.Count - 1; i >= 0; i--)
        {
            //remove if it is not in the refference list
            if (!_listToComperWith.Contains(_currentList[i]))
            {
                _currentList.RemoveAt(i);
            }
        }

        //loop through other list to check if something is missing in currentlist
        foreach (var item in _listToComperWith)
        {
            if (!_currentList.Contains(item))
            {
                _currentList.Add(item);
            }
        }

    }
    /// <summary>
    /// Scroll and button input is handled only while the state is Gameplay.
    /// </summary>
    void OnGameStateChanged(GameStates currentGameState)
    {
        if (currentGameState == GameStates.Gameplay)
        {
            isActive = true;
        }
        else
        {
            isActive = false;
        }


    }
}
