/*
 * Builds the board's grids from prefabs. Each create method sets gridEvent to a colour and click
 * setup, then CreateMesh fills a fresh m_grids array by cloning a prefab into a lattice from a
 * start point, and that array is returned to the caller. Because m_grids and gridEvent are
 * replaced on every call, callers must keep each returned array; MeshGridData and ClearMesh see
 * only the latest mesh. createSpecial instead places ten single grids at fixed positions and
 * returns them as a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class gridMeshCreate : MonoBehaviour
{
    public MeshRange meshRange;
    public Vector3 startPos;
    public Transform parentTran;
    public GameObject gridPre;
    public GameObject shopGrid;
    public GameObject[] specialGrids;
    public Color OrinalColor;
    /// <summary>
    /// Holds only the most recently built mesh.
    /// </summary>
    private baseGrid[,] m_grids;
    public baseGrid[,] MeshGridData { get { return m_grids; } }
    public System.Action<baseGrid> gridEvent;
    /// <summary>
    /// Fixed world start points of each lattice, all at z -0.1.
    /// </summary>
    private Vector3 friendlyStartPos = new Vector3(-15.75f, -7f, -0.1f);
    private Vector3 enemyStartPos = new Vector3(1.75f, -7f, -0.1f);
    private Vector3 shopStartPos = new Vector3(-8.75f, 13f, -0.1f);
    private Vector3 specStartPos = new Vector3(-15.75f, -12.5f, -0.1f);

    [System.Serializable]
    public class MeshRange
    {
        public int widght;
        public int height;
    }

    private void Start()
    {
        // Takes the prefab's shared material colour at start; the hover handlers later overwrite
        // it.
        OrinalColor = this.gridPre.GetComponent<Renderer>().sharedMaterial.GetColor("_Color");
    }

    /// <summary>
    /// Uses the inspector size, and writes x and y into the template's baseGrid before each clone
    /// so each copy carries its own indices. A zero width or height returns early and leaves
    /// m_grids holding the previous mesh.
    /// </summary>
    public void CreateMesh(GameObject grid, Vector3 desiredStartPos, bool isValid)
    {        
        startPos = desiredStartPos;
        if (meshRange.widght == 0 || meshRange.height == 0)
            return;
        m_grids = new baseGrid[meshRange.widght, meshRange.height];
        for (int i = 0; i < meshRange.widght; i++)
        {
            for (int j = 0; j < meshRange.height; j++)
            {
                grid.GetComponent<baseGrid>().y = j;
                grid.GetComponent<baseGrid>().x = i;
                CreateGrid(i, j, isValid, grid);
            }
        }
    }

    /// <summary>
    /// Explicit size; height is the second array dimension, so createShop's 1 and 6 make a 6 by 1
    /// array. x and y on the template are not written here, so clones keep whatever values the
    /// template holds.
    /// </summary>
    public void CreateMesh(GameObject grid, Vector3 desiredStartPos, int height, int widght, bool isValid)
    {
        startPos = desiredStartPos;
        if (widght == 0 || height == 0)
            return;
        m_grids = new baseGrid[widght, height];
        for (int i = 0; i < widght; i++)
        {
            for (int j = 0; j < height; j++)
            {
                CreateGrid(i, j, isValid, grid);
            }
        }
    }

    /// <summary>
    /// isValid is set on the template before Instantiate, so the clone copies it. Cell (row,
    /// column) lands at startPos plus row cell widths and column cell heights: with width w and
    /// height h, friendly cell (2,1) sits at (-15.75 + 2w, -7 + h). gridEvent, if set, then
    /// configures the new cell.
    /// </summary>
    public void CreateGrid(int row, int column, bool isValid, GameObject g)
    {
        g.GetComponent<baseGrid>().isValidGrid = isValid;        
        GameObject obj = Instantiate<GameObject>(g, parentTran);
        baseGrid GridCache = obj.GetComponent<baseGrid>();
        float x = startPos.x + GridCache.gridWidght * row;
        float y = startPos.y + GridCache.girdHeight * column;
        obj.transform.position = new Vector3(x, y, startPos.z);
        m_grids[row, column] = GridCache;
        gridEvent?.Invoke(GridCache);
    }

    public baseGrid CreateSpecialGrid(Vector3 place, bool isValid, GameObject g)
    {
        g.GetComponent<baseGrid>().isValidGrid = isValid;
        GameObject obj = Instantiate<GameObject>(g, parentTran);
        baseGrid GridCache = obj.GetComponent<baseGrid>();
        obj.transform.position = place;        
        return GridCache;
    }

    #region grid事件
    /// <summary>
    /// 我方grid生成事件
    /// </summary>
    /// <param name="grid"></param>
    private void FriendlyGridEvent(baseGrid grid)
    {
        // Friendly cells start white and passable. A click turns a passable cell blue, and hover
        // turns it yellow after saving its current colour.
        bool isActive = false;
        grid.color = isActive ? Color.red : Color.white;
        grid.isHinder = isActive;
        grid.OnClick = new System.Action(() =>
        {
            if(!grid.isHinder)
                grid.color = Color.blue;
        });
        grid.OnHover = new System.Action(() =>
        {
            OrinalColor = grid.GetComponent<Renderer>().material.color;
            grid.color = Color.yellow;
        });
        grid.OnExit = new System.Action(() =>
        {
        });
    }

    /// <summary>
    /// 敌方grid生成事件
    /// </summary>
    /// <param name="grid"></param>
    private void EnemyGridEvent(baseGrid grid)
    {
        // Cells start red and hindered, so the blue click change does not apply while isHinder
        // stays true. The shop and spec meshes also use this setup.
        bool isActive = true;
        grid.color = isActive ? Color.red : Color.white;
        grid.isHinder = isActive;
        grid.OnClick = new System.Action(() =>
        {
            if (!grid.isHinder)
                grid.color = Color.blue;
        });
        grid.OnHover = new System.Action(() =>
        {
            OrinalColor = grid.GetComponent<Renderer>().material.color;
            grid.color = Color.yellow;
        });
        grid.OnExit = new System.Action(() =>
        {
        });
    }
    #endregion
    /// <summary>
    /// Destroys only the latest mesh's cells and nulls its slots, keeping the array's size.
    /// </summary>
    public void ClearMesh()
    {
        if (m_grids == null || m_grids.Length == 0)
            return;

        foreach (var grid in m_grids)
        {
            if(grid != null)
            {
                Destroy(grid.gameObject);
            }
        }
        System.Array.Clear(m_grids, 0, m_grids.Length);
    }

    /// <summary>
    /// 创建我方网格
    /// </summary>
    public baseGrid[,] createFriendly()
    {
        gridEvent = FriendlyGridEvent;
        CreateMesh(gridPre, friendlyStartPos, true);

        // For each mine type 0 to 4 below miningAbility, a random cell in the first 5 by 5 gets
        // that mineType, so the mesh must be at least 5 by 5. A repeated cell keeps the later
        // type. Example: miningAbility 2 places types 0 and 1.
        for(int i = 0; i < 5; i++)
        {
            if(playerManager.miningAbility > i)
                m_grids[UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5)].GetComponent<baseGrid>().mineType = i;
        }
        return m_grids;
    }

    /// <summary>
    /// 创建敌方网格
    /// </summary>
    public baseGrid[,] createEnemy()
    {
        gridEvent = EnemyGridEvent;
        CreateMesh(gridPre, enemyStartPos, false);//生成方格 仅显示 不可交互        
        return m_grids;
    }

    /// <summary>
    /// 创建商店网格
    /// </summary>
    public baseGrid[,] createShop()
    {
        gridEvent = EnemyGridEvent;
        CreateMesh(shopGrid, shopStartPos, 1, 6, false);//生成方格 仅显示 不可交互
        return m_grids;
    }
    /// <summary>
    /// 创建特殊网格
    /// </summary>
    public baseGrid[,] createSpec(int rows = 1)
    {
        gridEvent = EnemyGridEvent;
        // The spec mesh is rows high and 10 wide, starting 3.5 units below specStartPos.
        CreateMesh(gridPre, specStartPos - new Vector3(0, 3.5f, 0), rows, 10, false);//生成方格 仅显示 不可交互
        return m_grids;
    }

    /// <summary>
    /// Ten grids in fixed order. gameManager reads indices 3 to 5 as crafting grids and index 6 as
    /// the resulting grid. Prefab 3 serves indices 3 to 5, prefab 4 serves 6 to 8 and prefab 5
    /// serves 9, so specialGrids needs at least six prefabs.
    /// </summary>
    public List<baseGrid> createSpecial()
    {
        List<baseGrid> specials = new();
        specials.Add(CreateSpecialGrid(new Vector3(15.75f, 13f, -0.1f), false, specialGrids[0]));
        specials.Add(CreateSpecialGrid(new Vector3(-19.25f, 13f, -0.1f), false, specialGrids[1]));
        specials.Add(CreateSpecialGrid(new Vector3(-15.75f, 13f, -0.1f), false, specialGrids[2]));
        specials.Add(CreateSpecialGrid(new Vector3(-28f, 4.5f, -0.1f), false, specialGrids[3]));
        specials.Add(CreateSpecialGrid(new Vector3(-24.5f, 4.5f, -0.1f), false, specialGrids[3]));
        specials.Add(CreateSpecialGrid(new Vector3(-21f, 4.5f, -0.1f), false, specialGrids[3]));
        specials.Add(CreateSpecialGrid(new Vector3(-28f, -4.5f, -0.1f), false, specialGrids[4]));
        specials.Add(CreateSpecialGrid(new Vector3(-24.5f, -4.5f, -0.1f), false, specialGrids[4]));
        specials.Add(CreateSpecialGrid(new Vector3(-21f, -4.5f, -0.1f), false, specialGrids[4]));
        specials.Add(CreateSpecialGrid(new Vector3(-24.5f, 0f, -0.1f), false, specialGrids[5]));
        return specials;
    }
}
