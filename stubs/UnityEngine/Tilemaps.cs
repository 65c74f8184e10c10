// A stand-in for the engine's tilemap (see Engine.cs): tiles are kept by cell for the host to draw.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Tilemaps
{
    /// <summary>
    /// A tile's art is the text of its asset file, which the text screen draws.
    /// </summary>
    public class TileBase : Object
    {
        public string art { get; private set; }

        internal override void Read(string file)
        {
            art = File.ReadAllText(file).Trim();
        }
    }

    /// <summary>
    /// Cell size 1, map at the origin.
    /// </summary>
    public class Tilemap : Component
    {
        private readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public void SetTile(Vector3Int position, TileBase tile)
        {
            tiles[position] = tile;
        }

        public TileBase GetTile(Vector3Int position)
        {
            return tiles.GetValueOrDefault(position);
        }

        public Vector3Int WorldToCell(Vector3 position)
        {
            return new Vector3Int((int) Math.Floor(position.x), (int) Math.Floor(position.y), (int) Math.Floor(position.z));
        }

        /// <summary>
        /// The text screen draws the tiles as they are when the host reads them, so nothing is kept to redraw.
        /// </summary>
        public void RefreshAllTiles()
        {
        }
    }
}
