/*
 * Records which province owns each cell of the nation tilemap and tints claimed cells with the
 * owning nation's colour at half opacity. Instance is set in Awake, and ClaimTile is the only
 * method that adds ownership.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class NationGrid : MonoBehaviour
{
    public static NationGrid Instance;

    public Tilemap nationTilemap;
    public TileBase nomanslandTile;
    
    public bool renderGrid = true;

    Dictionary<Vector3Int, NationTileData> tileData = new();

    TilemapRenderer tilemapRenderer;

    void Awake()
    {
        Instance = this;
        tilemapRenderer = nationTilemap.GetComponent<TilemapRenderer>();
        // nationTilemap must be assigned before Awake. Call UpdateRendering again after changing
        // renderGrid.
        UpdateRendering();
    }
    
    public void UpdateRendering()
    {
        if (tilemapRenderer)
            tilemapRenderer.enabled = renderGrid;
    }
    
    public Vector3Int WorldToNationCell(Vector3 worldPos)
    {
        return nationTilemap.WorldToCell(worldPos);
    }

    public bool IsClaimed(Vector3Int cell)
    {
        return tileData.ContainsKey(cell);
    }

    public void ClaimTile(Vector3Int cell, Province province)
    {
        // The first claim wins; a cell already owned keeps its province and colour.
        if (tileData.ContainsKey(cell)) return;

        tileData[cell] = new NationTileData
        {
            province = province,
        };

        province.claimedTiles.Add(cell);

        // A base tile is placed first so the cell has a tile to carry the colour.
        if (!nationTilemap.HasTile(cell))
            nationTilemap.SetTile(cell, nomanslandTile);

        // color based on nation
        PaintTile(cell, province.nation.color);
    }

    void PaintTile(Vector3Int cell, Color nationColor)
    {
        Color c = new Color(nationColor.r, nationColor.g, nationColor.b, 0.5f);

        if (!nationTilemap.HasTile(cell))
            nationTilemap.SetTile(cell, nomanslandTile);

        nationTilemap.SetColor(cell, c);
    }
}

public class NationTileData
{
    public Province province;
}
