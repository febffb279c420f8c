/*
 * Moves the player's unit cell by cell. It takes direction from keyboard keys each frame, from UI
 * direction buttons, and from D-pad or swipe events, depending on the controller type at enable
 * time. Every input goes through ChooseDirection, which may refuse a reversal. The chosen step is
 * applied only when the unit reaches its current target position. On each arrival, Update raises
 * the status events for the cells involved and then moves toward the next cell at PlayerSpeed.
 */
using UnityEngine;

namespace SecretIO
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class Player : Unit
    {
        public KeyCode up = KeyCode.W;
        public KeyCode down = KeyCode.S;
        public KeyCode left = KeyCode.A;
        public KeyCode right = KeyCode.D;

        private void OnEnable()
        {
            UIEventManager.OnDirectionButtonClick += DirectionHandler;

            // Only the handler for the controller type active at enable time is attached.
            // OnDisable removes both, so a later change of ControllerType leaves none behind.
            if (Values.instance.ControllerType == ControllerType.DPadLeft || Values.instance.ControllerType == ControllerType.DPadRight)
                JoystickDPad.OnDPadDirectionChanged += JoystickDPad_OnDPadDirectionChanged;

            if(Values.instance.ControllerType == ControllerType.Swipe)
                SwipeManager.OnSwipeDetected += SwipeManager_OnSwipeDetected;


        }

        private void OnDisable()
        {
            UIEventManager.OnDirectionButtonClick -= DirectionHandler;

            JoystickDPad.OnDPadDirectionChanged -= JoystickDPad_OnDPadDirectionChanged;
            SwipeManager.OnSwipeDetected -= SwipeManager_OnSwipeDetected;
        }

        private void JoystickDPad_OnDPadDirectionChanged(DPadDirection direction)
        {
            // None is ignored. Other values are cast through int to UnitDirection, so the two
            // enums must share their numbering.
            if (direction != DPadDirection.None)
                ChooseDirection((int)direction);
        }

        private void DirectionHandler(int direction)
        {
            // Values 0 to 3 map straight onto UnitDirection.
            if (direction >= 0 && direction <= 3)
                ChooseDirection(direction);
            else if (direction == 4)
            {
                // Value 4 settles on Up or Right. A previous Left or Right gives Up, and a
                // previous Up or Down gives Right, because either the check skips a call or
                // NextPosition refuses the reversal.
                if (previousDirection != UnitDirection.Up)
                    ChooseDirection(UnitDirection.Up);
                if (previousDirection != UnitDirection.Right)
                    ChooseDirection(UnitDirection.Right);
            }
            else if (direction == 5)
            {
                // Value 5 mirrors this: a previous Left or Right gives Down, and a previous Up or
                // Down gives Left.
                if (previousDirection != UnitDirection.Down)
                    ChooseDirection(UnitDirection.Down);
                if (previousDirection != UnitDirection.Left)
                    ChooseDirection(UnitDirection.Left);
            }
        }

        private void SwipeManager_OnSwipeDetected(Swipe swipeDirection)
        {
            switch (swipeDirection)
            {
                case Swipe.Up:
                    ChooseDirection(UnitDirection.Up);
                    break;
                case Swipe.Right:
                    ChooseDirection(UnitDirection.Right);
                    break;
                case Swipe.Down:
                    ChooseDirection(UnitDirection.Down);
                    break;
                case Swipe.Left:
                    ChooseDirection(UnitDirection.Left);
                    break;
                default:
                    break;
            }
        }

        protected override void Start()
		{
            base.Start();
			unitType = UnitType.Player;
			Camera.main.GetComponent<FollowingCamera>().target = this.transform;

            // nameText is assigned only in Initialize, so Initialize must run before this Start.
            nameText.characterSize = 0.06f;
        }

        private void Update()
        {
            // Keys are read every frame in the priority Left, Right, Up, Down, and a held key
            // requests its direction again each frame.
            if (Input.GetKey(left))
                ChooseDirection(UnitDirection.Left);
            else if (Input.GetKey(right))
                ChooseDirection(UnitDirection.Right);
            else if (Input.GetKey(up))
                ChooseDirection(UnitDirection.Up);
            else if (Input.GetKey(down))
                ChooseDirection(UnitDirection.Down);

            // Exact equality works because MoveTowards returns the target itself once it is within
            // one frame's step.
            if (transform.position == nextTransformPosition)
            {
                previousDirection = nextDirection;
                // The reached cell loses the 300+id status and gets 200+id; for id 3 that is 303
                // removed and 203 set. The next cell then gets 300+id below.
                RemovePreviousStatus(gridPosition, 300 + id);
                ChangeUnitStatus(gridPosition, 200 + id);

                // Needed when no turn came in during the move. nextGridPosition then still equals
                // the reached cell and must be advanced one step in the current direction.
                ChooseDirection(nextDirection);
                nextTransformPosition += nextTransformPositionDistance;

                ChangeUnitStatus(nextGridPosition, 300 + id);
                gridPosition = nextGridPosition;
            }
            // The step per frame is Time.deltaTime times PlayerSpeed, in world units.
            transform.position = Vector3.MoveTowards(transform.position, nextTransformPosition, Time.deltaTime * Values.instance.PlayerSpeed);
        }
    }
} 
