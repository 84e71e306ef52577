/*
 * Shows a panel describing an AI while the pointer is over its settings: its name, portrait,
 * damage, and two 9 by 9 grids for its attack and movement patterns. Awake builds both grids of
 * image cells once and subscribes to the static hover events. Each hover resets every cell to the
 * empty sprite and then paints the pattern centred in its grid. Leaving the settings hides the
 * panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIEnemyDescription : MonoBehaviour
{
    public GameObject imagePrefab;
    [SerializeField] private Sprite neutral;
    [SerializeField] private Sprite attack;
    [SerializeField] private Sprite emptyField;

    [SerializeField] Image mugShot;

    [SerializeField] RectTransform attackParent, walkParent;

    [SerializeField] TextMeshProUGUI nameLabel, stats;

    [SerializeField] GameObject descriptionVisGRP;

    /// <summary>
    /// CreateGrid and MarkPattern both use these sizes. Each pattern must be at most 9 cells in
    /// each dimension, or its writes fall outside the array.
    /// </summary>
    private Vector2Int attackGridSize = new(9, 9);
    private Vector2Int walkGridSize = new(9, 9);

    private Image[,] attackGrid;
    private Image[,] walkGrid;
    private void Awake()
    {
        // Cells are 30 units with 1 unit of spacing, so each parent becomes 9*30 + 8*1 = 278 units
        // square.
        attackGrid = CreateGrid(attackGridSize, Vector2.one * 30, Vector2.one, attackParent);
        walkGrid = CreateGrid(walkGridSize, Vector2.one * 30, Vector2.one, walkParent);

        AiSettingsContainer.OnOverAiSettings += UpdateDescription;
        AiSettingsContainer.OnExitAiSettings += Hide;
    }

    private void OnDestroy()
    {
        AiSettingsContainer.OnOverAiSettings -= UpdateDescription;
        AiSettingsContainer.OnExitAiSettings -= Hide;
    }

    private void UpdateDescription(AiSettingsContainer _aiSettingsContainer)
    {
        descriptionVisGRP.SetActive(true);

        ClearGrid(attackGrid);
        ClearGrid(walkGrid);

        bool[,] attackRaw = _aiSettingsContainer.AttackRawGrid.GetCells();
        bool[,] moveRaw = _aiSettingsContainer.MoveRawGrid.GetCells();

        MarkPattern(attackRaw, attackGrid, attackGridSize, attack, neutral);
        // The movement grid is drawn with the same on and off sprites as the attack grid.
        MarkPattern(moveRaw, walkGrid, walkGridSize, attack, neutral);

        nameLabel.text = _aiSettingsContainer.AiName;
        mugShot.sprite = _aiSettingsContainer.VorstellerImage;

        stats.text = "Damage: " + _aiSettingsContainer.Damage.ToString();
    }
    private void Hide()
    {
        descriptionVisGRP.SetActive(false);
    }

    private void ClearGrid(Image[,] imageGrid)
    {
        foreach (var item in imageGrid)
        {
            item.sprite = emptyField;
        }
    }

    private void MarkPattern(bool[,] inputGrid, Image[,] imageGrid, Vector2Int baseGridSize, Sprite on, Sprite off)
    {
        // For example, a 3 by 3 pattern in a 9 by 9 grid gets an offset of (9-3)/2 = 3 and fills
        // cells 3 to 5. A 4-wide pattern gets an offset of 2 by integer division and fills cells 2
        // to 5, leaving one more empty cell on the high-index side.
        Vector2Int innerGridSize = new(inputGrid.GetLength(0), inputGrid.GetLength(1));

        int offsetX = (baseGridSize.x - innerGridSize.x) / 2;  // Zentrieren in X-Achse
        int offsetY = (baseGridSize.y - innerGridSize.y) / 2;  // Zentrieren in Y-Achse

        for (int x = 0; x < innerGridSize.x; x++)
        {
            for (int y = 0; y < innerGridSize.y; y++)
            {
                if (x < inputGrid.GetLength(0) && y < inputGrid.GetLength(1))
                {
                    if (inputGrid[x, y])
                    {
                        // The indices are swapped here. The pattern's first index picks the
                        // vertical position and its second the horizontal one, because CreateGrid
                        // uses the first index for columns.
                        imageGrid[y + offsetY, x + offsetX].sprite = on;
                    }
                    else
                    {
                        imageGrid[y + offsetY, x + offsetX].sprite = off;
                    }
                }
            }
        }
    }

    public Image[,] CreateGrid(Vector2Int gridSize, Vector2 cellSize, Vector2 spacing, RectTransform parent)
    {
        Image[,] imageArray = new Image[gridSize.x, gridSize.y];

        // Berechne die Größe des Parent-Objekts basierend auf Zellengröße und Abstand
        float parentWidth = gridSize.x * cellSize.x + (gridSize.x - 1) * spacing.x;
        float parentHeight = gridSize.y * cellSize.y + (gridSize.y - 1) * spacing.y;

        // Setze die Größe des übergeordneten Objekts
        parent.sizeDelta = new Vector2(parentWidth, parentHeight);

        for (int x = 0; x < gridSize.x; x++)
        {
            for (int y = 0; y < gridSize.y; y++)
            {
                // Instanziiere das Prefab als Kind des angegebenen Parent-Objekts
                GameObject imageObject = Instantiate(imagePrefab, parent);

                // Hole die Image-Komponente vom instanziierten Prefab
                var image = imageObject.GetComponent<Image>();

                // A prefab without an Image leaves that entry null and only logs an error.
                if (image != null)
                {
                    imageArray[x, y] = image;

                    imageObject.transform.name = "x: " + x.ToString() + " y: " + y.ToString();

                    // Positioniere das Image im Parent
                    RectTransform rectTransform = image.GetComponent<RectTransform>();

                    // Setze den Anker und Pivot auf oben links, um die Rasterung relativ zur oberen linken Ecke zu machen
                    rectTransform.anchorMin = new Vector2(0, 1);  // oben links
                    rectTransform.anchorMax = new Vector2(0, 1);  // oben links
                    // Anchoring everything to the top-left corner makes anchoredPosition an offset
                    // from that corner. For cell (2,1), with 30-unit cells and 1 unit of spacing,
                    // that offset is (62, -31); the negative y moves the cell down.
                    rectTransform.pivot = new Vector2(0, 1);      // oben links

                    // Setze die Größe des Images basierend auf der Zellengröße
                    rectTransform.sizeDelta = cellSize;

                    // Positioniere das Bild basierend auf der gewünschten Zellengröße und dem Abstand
                    float posX = x * (cellSize.x + spacing.x);
                    float posY = -y * (cellSize.y + spacing.y);  // Y ist negativ, um von oben nach unten zu platzieren
                    rectTransform.anchoredPosition = new Vector2(posX, posY);
                }
                else
                {
                    Debug.LogError("Das Prefab benötigt ein Image-Component.");
                }
            }
        }

        return imageArray;
    }
}
