/*
 * Holds the grid as int[x, y], with 1 for live and 0 for dead, and mirrors it onto a Tilemap. The
 * Put methods write the array and the tile together. Init must be called first: it registers the
 * rules, sizes the array and collider, and paints the initial state. While running,
 * InvokeRepeating calls UpdateState by name every speed seconds, and the selected rule rewrites
 * each cell. Life calls DoUpdate every frame to handle painting, keys, save and load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace GameOfLife
{
    public class WorldManager : MonoBehaviour
    {
        /// <summary>
        /// Keyed by the display names that LifeGUI shows. Init adds fixed keys with Dictionary.Add,
        /// so it must run only once, or the duplicate keys throw.
        /// </summary>
        public Dictionary<string, Rule> rules = new Dictionary<string, Rule>();

        public TileBase deadTile;
        public TileBase lifeTile;

        private Tilemap tileMap;

        private Vector2Int worldSize;

        public int[,] world;

        /// <summary>
        /// Seconds between generations; a smaller value runs faster.
        /// </summary>
        private float speed = 0.1f;
        /// <summary>
        /// Passed to Invoke, IsInvoking and CancelInvoke by name, so it must match the UpdateState
        /// method.
        /// </summary>
        private string timeFunction = "UpdateState";

        public Rule selectedRule;

        public float GetSpeed()
        {
            return speed;
        }

        public void Init(Tilemap tileMap, TileBase deadTile, TileBase lifeTile, Vector2Int worldSize)
        {
            rules.Add("Conway", new ConwayRule());
            rules.Add("Maze", new MazeRule());
            rules.Add("Seeds", new SeedsRule());

            selectedRule = rules["Conway"];

            this.tileMap = tileMap;
            this.deadTile = deadTile;
            this.lifeTile = lifeTile;
            this.worldSize = worldSize;

            var boxCollider2D = tileMap.gameObject.GetComponent<BoxCollider2D>();
            boxCollider2D.size = this.worldSize;
            // Integer halves center the box: a 150 by 100 world gives offset (75, 50), so the box
            // spans 0 to 150 by 0 to 100 in local units.
            boxCollider2D.offset = new Vector2(worldSize.x / 2, worldSize.y / 2);

            world = new int[worldSize.x, worldSize.y];

            // On the all-zero grid every cell has 0 neighbours, and each registered rule keeps
            // such cells dead, so this paints every tile dead.
            UpdateState();
        }

        public void ToggleTime()
        {
            if (IsInvoking(timeFunction))
            {
                CancelInvoke(timeFunction);
            }
            else
            {
                // A delay of 0 runs the first generation at once.
                InvokeRepeating(timeFunction, 0, speed);
            }
        }

        public void UpdateTimeSpeed(float newSpeed)
        {
            // When running, restart so the new interval takes effect; when stopped, only store it
            // for the next ToggleTime.
            if (IsInvoking(timeFunction))
            {
                CancelInvoke(timeFunction);
                InvokeRepeating(timeFunction, 0, newSpeed);
            }

            speed = newSpeed;
        }

        public void DoUpdate()
        {
            // Mouse buttons use GetMouseButton, so holding one paints every frame; off-grid cells
            // are dropped by the bounds check in the Put methods.
            var inputVector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3Int positionInt = tileMap.WorldToCell(inputVector);

            if (Input.GetMouseButton(0))
            {
                PutLifeTile(positionInt);
            }

            if (Input.GetMouseButton(1))
            {
                PutDeadTile(positionInt);
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                ToggleTime();
            }

            if (Input.GetKeyDown(KeyCode.X))
            {
                ClearWorld();
            }

            if (Input.GetKeyDown(KeyCode.R))
            {
                RandomizeWorld();
            }

            if (Input.GetKeyDown(KeyCode.C))
            {
                SaveState();
            }

            if (Input.GetKeyDown(KeyCode.L))
            {
                // Reads the same relative path that SaveState writes.
                LoadState("output4.txt");
            }

            tileMap.RefreshAllTiles();
        }


        private void SaveState()
        {
            var text = "";
            for (var i = 0; i < world.GetLength(0); i++)
            {
                for (var j = 0; j < world.GetLength(1); j++)
                {
                    // Writes row by row, with i outer, each value preceded by a space: a 2 by 2
                    // grid [[1,0],[0,1]] gives " 1 0 0 1".
                    text += " " + world[i, j];
                }
            }

            // Drops the leading space so that Split(' ') in LoadState yields no empty first value.
            text = text.Remove(0, 1);

            File.WriteAllText("output4.txt", text);
        }

        /// <summary>
        /// Reads values in the same order SaveState writes; a file with fewer values than cells
        /// throws, and any nonzero value counts as live. With no saved file there is nothing to
        /// load.
        /// </summary>
        private void LoadState(string file)
        {
            if (!File.Exists(file))
            {
                return;
            }

            var values = File.ReadAllText(file).Split(' ');

            // The index is incremented before use, so the first cell reads values[0]; values
            // beyond the cell count are ignored.
            var index = -1;
            for (var i = 0; i < world.GetLength(0); i++)
            {
                for (var j = 0; j < world.GetLength(1); j++)
                {
                    index++;
                    if (int.Parse(values[index]) == 0)
                    {
                        PutDeadTile(i, j);
                    }
                    else
                    {
                        PutLifeTile(i, j);
                    }
                }
            }
        }

        private void RandomizeWorld()
        {
            var random = new System.Random();

            for (var i = 0; i < world.GetLength(0); i++)
            {
                for (var j = 0; j < world.GetLength(1); j++)
                {
                    // About half the cells come out live.
                    if (random.Next() % 2 == 0)
                    {
                        PutDeadTile(i, j);
                    }
                    else
                    {
                        PutLifeTile(i, j);
                    }
                }
            }
        }

        private void ClearWorld()
        {
            // Zeroes the array without touching the tiles; the rule step then repaints every tile
            // dead, as in Init.
            Array.Clear(world, 0, world.Length);

            UpdateState();
        }

        /// <summary>
        /// Flips one cell through the Put methods, so the array and tile change together.
        /// </summary>
        private void ToggleTile(int x, int y)
        {
            if (world[x, y] == 1)
            {
                PutDeadTile(x, y);
            }
            else
            {
                PutLifeTile(x, y);
            }
        }

        /// <summary>
        /// Invoked by name through timeFunction.
        /// </summary>
        private void UpdateState()
        {
            selectedRule.UpdateState(this);
        }


        public void PutLifeTile(Vector3Int v)
        {
            // Coordinates outside 0 to worldSize - 1 on either axis are ignored silently, which
            // also covers clicks off the map.
            if (v.x < worldSize.x && v.x >= 0 && v.y < worldSize.y && v.y >= 0)
            {
                tileMap.SetTile(v, lifeTile);
                world[v.x, v.y] = 1;
            }
        }

        public void PutLifeTile(int x, int y)
        {
            PutLifeTile(new Vector3Int(x, y, 0));
        }

        public void PutDeadTile(Vector3Int v)
        {
            if (v.x < worldSize.x && v.x >= 0 && v.y < worldSize.y && v.y >= 0)
            {
                tileMap.SetTile(v, deadTile);
                world[v.x, v.y] = 0;
            }
        }

        public void PutDeadTile(int x, int y)
        {
            PutDeadTile(new Vector3Int(x, y, 0));
        }
    }
}
