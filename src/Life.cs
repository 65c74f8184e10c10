/*
 * Builds the game at start: it adds a WorldManager and a LifeGUI to this object and initialises
 * them in that order. The GUI reads the manager's rules, so the order matters. The grid is 150 by
 * 100, with dead and live tiles loaded from Resources. Each frame forwards input handling to the
 * manager.
 */
using GameOfLife;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Life : MonoBehaviour
{
    private WorldManager worldManager;
    private LifeGUI lifeGUI;


    // Start is called before the first frame update
    void Start()
    {
        worldManager = gameObject.AddComponent<WorldManager>();

        worldManager.Init(GetComponent<Tilemap>(),
            Resources.Load<TileBase>("tiles/deadTile"),
            Resources.Load<TileBase>("tiles/lifeTile"),
            new Vector2Int(150, 100));

        lifeGUI = gameObject.AddComponent<LifeGUI>();
        lifeGUI.Init(worldManager);
    }

    void Update()
    {
        worldManager.DoUpdate();
    }
}
