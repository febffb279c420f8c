using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SecretIO
{
    /// <summary>
    /// The map: land holds 100 + id of the owner, marks the units' trails (200 + id) and heads
    /// (300 + id), as Unit reports them; 0 is none.
    /// </summary>
    public class GridManager : MonoBehaviour
    {
        public static GridManager instance = null;

        public ScoreUIController scoreUIController;

        private int[,] land;
        private int[,] marks;
        private Dictionary<int, Unit> units = new Dictionary<int, Unit>();

        void Awake()
        {
            instance = this;
        }

        void OnEnable()
        {
            Unit.OnStatusChanged += Unit_OnStatusChanged;
            Unit.OnPreviousStatusRemoved += Unit_OnPreviousStatusRemoved;
        }

        void OnDisable()
        {
            Unit.OnStatusChanged -= Unit_OnStatusChanged;
            Unit.OnPreviousStatusRemoved -= Unit_OnPreviousStatusRemoved;
        }

        void Start()
        {
            ResetGame();
        }

        int AreaSize { get { return land.GetLength(0); } }

        bool Inside(int x, int y)
        {
            return x >= 0 && y >= 0 && x < AreaSize && y < AreaSize;
        }

        /// <summary>
        /// 200 + id: the unit left the cell, which becomes its trail unless it is its own land.
        /// 300 + id: the head enters the cell; outside the area or onto its own trail the unit
        /// dies, onto its own land with a trail out it captures.
        /// </summary>
        void Unit_OnStatusChanged(GridPosition gridPosition, int status)
        {
            int id = status % 100;
            int x = gridPosition.X, y = gridPosition.Y;

            if (status < 300)
            {
                if (land[x, y] != 100 + id)
                    marks[x, y] = status;
            }
            else if (!Inside(x, y) || marks[x, y] == 200 + id)
                Kill(id);
            else
            {
                marks[x, y] = status;
                if (land[x, y] == 100 + id && marks.Cast<int>().Contains(200 + id))
                    Capture(id);
            }
        }

        void Unit_OnPreviousStatusRemoved(GridPosition gridPosition, int status)
        {
            if (Inside(gridPosition.X, gridPosition.Y) && marks[gridPosition.X, gridPosition.Y] == status)
                marks[gridPosition.X, gridPosition.Y] = 0;
        }

        /// <summary>
        /// The trail becomes land, and so does every cell that the land now cuts off from the
        /// area's edge.
        /// </summary>
        void Capture(int id)
        {
            var reached = new bool[AreaSize, AreaSize];
            var open = new Stack<GridPosition>();

            for (int x = 0; x < AreaSize; x++)
                for (int y = 0; y < AreaSize; y++)
                {
                    if (marks[x, y] == 200 + id)
                    {
                        marks[x, y] = 0;
                        land[x, y] = 100 + id;
                    }
                    if (x == 0 || y == 0 || x == AreaSize - 1 || y == AreaSize - 1)
                        open.Push(new GridPosition(x, y));
                }

            while (open.Count > 0)
            {
                var cell = open.Pop();
                int x = cell.X, y = cell.Y;
                if (!Inside(x, y) || reached[x, y] || land[x, y] == 100 + id)
                    continue;
                reached[x, y] = true;
                open.Push(new GridPosition(x + 1, y));
                open.Push(new GridPosition(x - 1, y));
                open.Push(new GridPosition(x, y + 1));
                open.Push(new GridPosition(x, y - 1));
            }

            for (int x = 0; x < AreaSize; x++)
                for (int y = 0; y < AreaSize; y++)
                    if (!reached[x, y])
                        land[x, y] = 100 + id;

            SendScores();
        }

        /// <summary>
        /// Clears the unit's land and trail and destroys it; the player's death brings the main
        /// menu back.
        /// </summary>
        void Kill(int id)
        {
            var unit = units[id];
            units.Remove(id);

            for (int x = 0; x < AreaSize; x++)
                for (int y = 0; y < AreaSize; y++)
                {
                    if (land[x, y] == 100 + id)
                        land[x, y] = 0;
                    if (marks[x, y] == 200 + id || marks[x, y] == 300 + id)
                        marks[x, y] = 0;
                }

            SendScores();
            Destroy(unit.gameObject);

            if (id == Values.instance.playerId)
                UIScreenController.instance.ChangeScreen(UIScreenType.MainMenu);
        }

        void SendScores()
        {
            var scores = new List<ScoreInfo>();
            foreach (var unit in units)
                scores.Add(new ScoreInfo(unit.Key, unit.Value.UnitName, land.Cast<int>().Count(owner => owner == 100 + unit.Key)));
            scoreUIController.UpdateScoreList(scores);
        }

        /// <summary>
        /// Places the player's base at random where a BaseSize square of free land fits, its centre
        /// at least MinSpawnDist from the edge. Where none fits, the Loading screen stays and
        /// LoadingScreen takes over.
        /// </summary>
        public void CreatePlayerBase(string name)
        {
            UIScreenController.instance.ChangeScreen(UIScreenType.Loading);

            int baseSize = Values.instance.BaseSize;
            int distance = Values.instance.MinSpawnDist;
            var places = new List<GridPosition>();

            for (int x = distance; x < AreaSize - distance; x++)
                for (int y = distance; y < AreaSize - distance; y++)
                    if (BaseCells(new GridPosition(x, y), baseSize).All(c => Inside(c.X, c.Y) && land[c.X, c.Y] == 0))
                        places.Add(new GridPosition(x, y));

            if (places.Count == 0)
                return;

            int id = 0;
            var centre = places[Random.Range(0, places.Count)];
            foreach (var cell in BaseCells(centre, baseSize))
                land[cell.X, cell.Y] = 100 + id;

            var player = Instantiate(Values.instance.PlayerPrefab).GetComponent<Player>();
            player.Initialize(id, name, centre, UnitDirection.Up);
            units[id] = player;
            Values.instance.playerId = id;

            SendScores();
            UIScreenController.instance.ChangeScreen(UIScreenType.Game);
        }

        IEnumerable<GridPosition> BaseCells(GridPosition centre, int baseSize)
        {
            for (int x = 0; x < baseSize; x++)
                for (int y = 0; y < baseSize; y++)
                    yield return new GridPosition(centre.X - baseSize / 2 + x, centre.Y - baseSize / 2 + y);
        }

        public void ResetGame()
        {
            foreach (var unit in units.Values)
                Destroy(unit.gameObject);
            units.Clear();

            land = new int[Values.instance.AreaSize, Values.instance.AreaSize];
            marks = new int[Values.instance.AreaSize, Values.instance.AreaSize];
        }
    }
}
