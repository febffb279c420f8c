/*
 * Base for units that move one grid cell at a time and broadcast cell status changes through two
 * static events, so every subscriber hears from every unit. Initialize must run first: it sets the
 * id, name, start cell and direction, the name label and the sprite color by id. Start then snaps
 * the unit to the world position of its cell. ChooseDirection and NextPosition queue a turn and
 * the next cell, and refuse a direct reversal. A subclass such as Player applies the queued step
 * on arrival.
 */
using UnityEngine;

namespace SecretIO
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class Unit : MonoBehaviour {

        public static event UnitStatusChangeEvent OnStatusChanged;
        public static event UnitStatusChangeEvent OnPreviousStatusRemoved;

        public delegate void UnitStatusChangeEvent(GridPosition gridPosition, int status);

        public void ChangeUnitStatus(GridPosition gridPosition, int status)
        {
            // With no subscribers the event field is null and nothing is raised.
            if (OnStatusChanged != null)
                OnStatusChanged.Invoke(gridPosition, status);
        }

        public void RemovePreviousStatus(GridPosition gridPosition, int status)
        {
            if (OnPreviousStatusRemoved != null)
                OnPreviousStatusRemoved.Invoke(gridPosition, status);
        }

        public string UnitName { get { return unitName; } }
		public UnitType UnitType { get { return unitType; } }

		/// <summary>
		/// nextTransformPosition is the world position being moved to, and
		/// nextTransformPositionDistance is the world offset of one step. A subclass adds the
		/// offset on arrival.
		/// </summary>
		protected Vector3 nextTransformPosition;
        protected Vector3 nextTransformPositionDistance;

        protected GridPosition gridPosition;
        protected GridPosition nextGridPosition;

        /// <summary>
        /// previousDirection is the direction of the step in progress and is the one NextPosition
        /// refuses to reverse; nextDirection is the queued one.
        /// </summary>
        protected UnitDirection nextDirection;

        protected UnitDirection previousDirection;

        /// <summary>
        /// Scales one step: a unit vector is divided by divider, so 5 gives steps of 0.2 world
        /// units.
        /// </summary>
        public int divider;

        protected int id;
        protected TextMesh nameText;
        protected string unitName;

        protected UnitType unitType;

		public void Initialize(int id, string name, GridPosition startPosition, UnitDirection startDirection)
        {
            gridPosition = startPosition;
            this.id = id;
            unitName = name;

            // StartPosition runs before divider is set below, so its step uses the value divider
            // held on entry.
            StartPosition(startDirection);

            // The first child must carry a TextMesh, which becomes the name label.
            nameText = transform.GetChild(0).GetComponent<TextMesh>();
            nameText.text = unitName;

            divider = 5;

            // id must be a valid index into Values.instance.colors.
            GetComponent<SpriteRenderer>().color = Values.instance.colors[id];
        }

        protected virtual void Start()
        {
            transform.position = GridMeshManager.instance.GetGridPosition(gridPosition.X, gridPosition.Y);
            nextTransformPosition = transform.position;
        }

        protected void ChooseDirection(int directionVal)
        {
            NextPosition((UnitDirection)directionVal);
        }

        protected void ChooseDirection(UnitDirection direction)
        {
            NextPosition(direction);
        }

        protected void NextPosition(UnitDirection direction)
        {
            // A direction that reverses previousDirection leaves all three fields unchanged; while
            // moving Up, a Down request is dropped. The first GridPosition argument changes for Up
            // and Down, and the second for Left and Right.
            if (direction == UnitDirection.Left && previousDirection != UnitDirection.Right)
            {
                nextDirection = direction;
                nextTransformPositionDistance = Vector3.left / divider;
                nextGridPosition = gridPosition + new GridPosition(0, -1);
            }
            else if (direction == UnitDirection.Right && previousDirection != UnitDirection.Left)
            {
                nextDirection = direction;
                nextTransformPositionDistance = Vector3.right / divider;
                nextGridPosition = gridPosition + new GridPosition(0, +1);
            }
            else if (direction == UnitDirection.Up && previousDirection != UnitDirection.Down)
            {
                nextDirection = direction;
                nextTransformPositionDistance = Vector3.up / divider;
                nextGridPosition = gridPosition + new GridPosition(1, 0);
            }
            else if (direction == UnitDirection.Down && previousDirection != UnitDirection.Up)
            {
                nextDirection = direction;
                nextTransformPositionDistance = Vector3.down / divider;
                nextGridPosition = gridPosition + new GridPosition(-1, 0);
            }
        }



        protected void StartPosition(UnitDirection direction)
        {
            // Unlike NextPosition, this sets previousDirection and accepts any direction, since no
            // step is in progress yet.
            previousDirection = direction;
            if (direction == UnitDirection.Left)
            {
                nextDirection = direction;
                nextTransformPositionDistance = Vector3.left / divider;
                nextGridPosition = gridPosition + new GridPosition(0, -1);
            }
            else if (direction == UnitDirection.Right)
            {
                nextDirection = direction;
                nextTransformPositionDistance = Vector3.right / divider;
                nextGridPosition = gridPosition + new GridPosition(0, +1);
            }
            else if (direction == UnitDirection.Up)
            {
                nextDirection = direction;
                nextTransformPositionDistance = Vector3.up / divider;
                nextGridPosition = gridPosition + new GridPosition(1, 0);
            }
            else if (direction == UnitDirection.Down)
            {
                nextDirection = direction;
                nextTransformPositionDistance = Vector3.down / divider;
                nextGridPosition = gridPosition + new GridPosition(-1, 0);
            }
        }

    }
}
