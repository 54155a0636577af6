using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

// Status tipe tile/petak pada "Tile Types"
[Serializable]
public class TileType
{
	public string name; // Nama tipe tile.
	public Sprite image; // Sprite/gambar yang akan dirender.
	public Color color; // Warna image yang akan dirender.
	public bool isWalkable = true; // Apakah tile dapat diliwati?
	public float movementCost = 1f; // biaya lawan pergerakan, semakin tinggi movementCostnya, semakin lambat pergerakan.
}

// Panel Best Tile
[Serializable]
public class TilesSet
{
	public GameObject[] tile; // panel tile.
}

/// <summary>
/// Builds a 5×5 board from scene Tile objects, stores a type code per cell and runs shortest-path
/// search over it for the player.
/// </summary>
public class TileMap : MonoBehaviour
{
	public GameObject player; // GameObject player.
	[Header("TILESET")]
	public TileType[] tileTypes; // Tipe-tipe tile yang tersedia.
	public TilesSet[] tileSet; // Semua kumpulan tile yang akan di generate.
	public GameObject objective; // Prefab item / song note
	private Level level; // Data level.
	private Tile[] tile; // Semua tile di scene.
	private FishPlay fishPlay; // Panel tempat objective di tempatkan.

	[Header("JANGAN DI ISI")]
	// Ukuran map.
	public int mapSizeX;
	public int mapSizeY;

	public Node[,] graph; // Untuk pathfinding.
	private int[,] tiles; // tile Koordinat.

	// Menjalankan 4 Function dengan otomatis.
    private void Start()
    {
		// This overrides any Inspector value. tileSet needs at least 5 rows of 5 tiles, read as
		// tileSet[y].tile[x].
		mapSizeY = 5; // Y axis.
		mapSizeX = 5; // X axis.

		// Menangkap data dari Tile:
		GenerateCoordinate(); // koordinat tile berdasarkan GameObject tiles. Based on recttransform. 
		// Must run after GenerateCoordinate, since it reads the x and y that step writes onto each
		// Tile.
		GenerateMapData(); // Map koordinat. Obstacle, Disable, Diamond. Based on TileType.
		// Needs the type codes filled in by GenerateMapData.
		ApplyingMapMaterial(); // Terapkan Sprite sesuai Map Koordinat.
		GeneratePathFindingGraph(); // Pathfinding, pergerakkan player.
	}

	// (DIGUNAKAN pada class Tile SAJA!) Digunakan untuk menghindari error level.selected = temporary; pada class Tile
	// karena data tidak akan buat kalau field "Level_1"-"Level_10" kosong, maka
	// start dan finish harus di generate secara manual.
	public void Inisiation()
	{
		// Map size is not reset here, so whatever mapSizeX and mapSizeY already hold is used.
		GenerateCoordinate(); // Koordinat Start.
		GenerateMapData(); // Nilai obstacles pada tile.
		ApplyingMapMaterial(); // untuk melihat obstacle, disable, dll.
		GeneratePathFindingGraph(); // Generate koordinat start.
	}

	// Pengambilan koordinat x dan y dari GameObject tile, lalu memberikannya pada script Tile.
	private void GenerateCoordinate()
	{
		player.GetComponent<Player>().map = this;

		for (int y = 0; y < mapSizeY; y++)
		{
			for (int x = 0; x < mapSizeX; x++)
			{
				GameObject tileObject = tileSet[y].tile[x]; // Dibandingkan dengan class Tile.
				Tile tile = tileObject.GetComponent<Tile>(); // mengambil semua value pada class Tile.
				tile.x = x; // value x tile koordinat (GetComponent<Tile>().x)
				tile.y = y; // value y tile koordinat
				tile.map = this; // tile isi dengan class berjenis TileMap dari variable map pada class Tile.
			}
		}
	}

	private void GenerateMapData()
	{
		// Each cell is an index into tileTypes: 0 walkable, 1 obstacle, 2 disabled, 3 finish, 4
		// enemies. tileTypes therefore needs at least five entries in that order.
		tiles = new int[mapSizeX, mapSizeY]; // tiles point nilai dari tile koordinat x dan y.

		// Every Tile in the scene is read, so each one's x and y must lie inside the map or the
		// writes below go out of range.
		tile = FindObjectsOfType<Tile>(); // mengambil class bertipe Tile.
		fishPlay = FindObjectOfType<FishPlay>(); // Mengambil class FishPlay.

		if(player.GetComponent<Player>().catchingObj == true)
        {
			// Old objectives are cleared before new ones are spawned, so rebuilding the map does
			// not leave duplicates.
			Transform panel = GameObject.FindGameObjectWithTag("Fish").GetComponent<Transform>();
            fishPlay.panel = panel;
			foreach (Transform child in fishPlay.panel)
            {
                Destroy(child.gameObject);
			}
		}

		level = FindObjectOfType<Level>(); // Mengambil class Level.

        foreach (Tile t in tile)
		{
			// Flags are checked in this order, so a tile marked both obstacle and enemy counts as
			// an obstacle.
			if (t.obstacle == true)
            {
				tiles[t.x, t.y] = 1; // obstacle
			}else if (t.disabled == true)
            {
				tiles[t.x, t.y] = 2; // tiles harus di buang
			}else if (t.enemies == true)
            {
				tiles[t.x, t.y] = 4; // Tiles enemies ("Rock Man")
            }else
            {
				tiles[t.x, t.y] = 0; // walkable, diperbolehkan di lewati
			}

			if (t.objective == true)
            {
				// Created under the panel, then moved to the tile's world position.
				GameObject objectiveTemp = Instantiate(objective, fishPlay.panel, false); // buat objective
				objectiveTemp.transform.SetParent(fishPlay.panel);
				objectiveTemp.transform.position = TileCoordToWorldCoord(t.x, t.y); // posisi objective di world coord
				objectiveTemp.GetComponent<Fish>().tileX = t.x; // value x tile koordinat (GetComponent<Fish>().tileX)
				objectiveTemp.GetComponent<Fish>().tileY = t.y; // value y tile koordinat (GetComponent<Fish>().tileY)
			}
		}

		// Written after the loop so the finish code wins over any flag on that tile.
		tiles[level.finish.x, level.finish.y] = 3; // finish harus di tampilkan.

		player.transform.position = TileCoordToWorldCoord(level.start.x, level.start.y); // posisi player di world coord
		// A duration of zero sets the rotation at once.
		player.transform.DOLocalRotate(new Vector3(0f, 0f, level.rotation), 0);
		player.GetComponent<Player>().tileX = level.start.x; // value x tile koordinat (GetComponent<Player>().tileX)
		player.GetComponent<Player>().tileY = level.start.y; // value y tile koordinat (GetComponent<Player>().tileY)
	}

	private void ApplyingMapMaterial()
	{
		for (int x = 0; x < mapSizeX; x++)
		{
			for (int y = 0; y < mapSizeY; y++)
			{
				// tiles is indexed [x, y] but tileSet is indexed [y][x].
				TileType tt = tileTypes[tiles[x, y]];
				GameObject tileObject = tileSet[y].tile[x];

				tileObject.GetComponentInChildren<Image>().sprite = tt.image; // mengambil image image dari class TileType.
				tileObject.GetComponentInChildren<Image>().color = tt.color; // mengambil image color dari class TileType.
			}
		}
	}

	// Function untuk pathFinding.
	private void GeneratePathFindingGraph()
	{
		// Mengubah graph dengan ukuran tile-nya.
		graph = new Node[mapSizeX, mapSizeY];

		// Inisiasi.
		for (int x = 0; x < mapSizeX; x++)
		{
			for (int y = 0; y < mapSizeY; y++)
			{
				graph[x, y] = new Node();
				graph[x, y].x = x;
				graph[x, y].y = y;
			}
		}
		for (int x = 0; x < mapSizeX; x++)
		{
			for (int y = 0; y < mapSizeY; y++)
			{
				// Only the four orthogonal neighbours are linked, and border cells simply get
				// fewer.
				if (x > 0)
					graph[x, y].neighbours.Add(graph[x - 1, y]);
				if (x < mapSizeX - 1)
					graph[x, y].neighbours.Add(graph[x + 1, y]);
				if (y > 0)
					graph[x, y].neighbours.Add(graph[x, y - 1]);
				if (y < mapSizeY - 1)
					graph[x, y].neighbours.Add(graph[x, y + 1]);
			}
		}
	}

	// Koordinat di tilemap akan di konversi ke koordinat di world coordinat.
	public Vector3 TileCoordToWorldCoord(int x, int y)
	{
		GameObject tileObject = tileSet[y].tile[x];
		Vector3 worldCoordinate = tileObject.GetComponent<RectTransform>().position;
		return worldCoordinate;
	}

	// radius grak jugakan tile dengan tile movementCost karena putar, 0.0001f.
	// jarak adalah kordinat
	public float CostToEnterTile(int sourceX, int sourceY, int targetX, int targetY)
	{
		TileType tt = tileTypes[tiles[targetX, targetY]];

		// Melewati tilemap yang tidak walkable.
		if (TileIsWalkable(targetX, targetY) == false)
			return float.PositiveInfinity;

		// Radius / jarak karena putar.
		float cost = tt.movementCost;

		// Adds 0.0001 only when both axes change, so a cost of 1 becomes 1.0001. Graph neighbours
		// differ in one axis only, so GeneratePathTo never pays this.
		if (sourceX != targetX && sourceY != targetY)
			cost += 0.0001f; // Penambahan Radius sebesar 0.0001f.

		return cost;
	}

	public bool TileIsWalkable(int x, int y)
	{
		// Cek apakah suatu Tile Koordinat dapat dilewati.
		bool walkable = false;

		// Jika tile koordinat tidak kurang dari 0 (-1). Kasarannya sebuah pagar.
		if (x >= 0 && x < mapSizeX && y >= 0 && y < mapSizeY)
		{
			// Out-of-range coordinates skip the lookup and count as not walkable.
			walkable = tileTypes[tiles[x, y]].isWalkable;
		}

		return walkable;
	}

	// hanya strart dan finish, tidak ada di pertengahan loop.
	// digunakan di class Tile.
	public void GeneratePathTo(int x, int y) // target
	{
		// Tile yang dipencet jika tidak walkable, maka di return.
		player.GetComponent<Player>().currentPath = null;

		// The path was cleared above, so an unwalkable target leaves currentPath null.
		if (TileIsWalkable(x, y) == false)
			return;

		Dictionary<Node, float> dist = new Dictionary<Node, float>();
		Dictionary<Node, Node> prev = new Dictionary<Node, Node>();

		List<Node> unvisited = new List<Node>();

		// Node asal dari posisi player.
		Node source = graph[player.GetComponent<Player>().tileX, player.GetComponent<Player>().tileY];

		// Target end
		Node target = graph[x, y];

		// Jarak node start adalah 0.
		dist[source] = 0;
		prev[source] = null;

		// Inisiasi : Menyiapkan jarak tak terhingga, pengecualian source.
		for (int i = 0; i < graph.GetLength(0); i++)
			for (int j = 0; j < graph.GetLength(1); j++)
			{
				Node vertex = graph[i, j];

				if (vertex != source)
				{
					dist[vertex] = float.PositiveInfinity;
					prev[vertex] = null;
				}
				unvisited.Add(vertex);
			}

		while (unvisited.Count > 0)
		{
			// u = node unvisited dengan jarak terkecil.
			Node u = null;

			// A full scan per step for the nearest node, which is n² work over the map.
			foreach (Node possibleU in unvisited)
			{
				if (u == null || dist[possibleU] < dist[u])
				{
					u = possibleU;
				}
			}

			// Once the target is the nearest unvisited node, its distance is final.
			if (u == target)
			{
				break;
			}

			unvisited.Remove(u);

			foreach (Node v in u.neighbours)
			{
				// Menghitung jarak antar 2 Tile, mengecek mana yang lebih prioritizes.
				float alt = dist[u] + CostToEnterTile(u.x, u.y, v.x, v.y);

				// An impassable neighbour costs infinity, which never passes this test, so it gets
				// no prev.
				if (alt < dist[v])
				{
					dist[v] = alt;
					prev[v] = u;
				}
			}
		}

		// Also true when the target is the player's own tile, since prev[source] is null, and
		// currentPath then stays null.
		if (prev[target] == null)
		{
			// No route betweens source and target :-?
			return;
		}

		List<Node> currentPath = new List<Node>();

		Node curr = target;

		// Step back to start node.
		while (curr != null)
		{
			// The source is included, so after reversing, the first node is the player's tile.
			currentPath.Add(curr);
			curr = prev[curr];
		}

		// Balik urutan path dari start ke target.
		currentPath.Reverse();

		player.GetComponent<Player>().currentPath = currentPath;
	}

	/// <summary>
	/// Appends this tile to the player's existing path without any search, so currentPath must
	/// already be a list.
	/// </summary>
	public void WalkTo(int x, int y)
    {
		// Jarak antara x dan y yang akan di cek.
		List<Node> currentPath = player.GetComponent<Player>().currentPath;

		Node curr = graph[x,y];
		currentPath.Add(curr);

		player.GetComponent<Player>().currentPath = currentPath;
	}

	public void EnemiesTo(int x, int y)
	{
		// Jarak antara x dan y yang akan di cek.
		Enemies enemies = FindObjectOfType<Enemies>();
		List<Node> currentPath = enemies.currentPath;

		// Noded ulang.
		GeneratePathFindingGraph();
		Node curr = graph[x, y];
		currentPath.Add(curr);

		enemies.currentPath = currentPath;
	}
}
