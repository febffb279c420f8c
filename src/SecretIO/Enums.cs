namespace SecretIO
{
    public enum UIScreenType
    {
        MainMenu,
        Loading,
        Game,
        Settings
    }

    public enum ControllerType
    {
        Swipe,
        DPadLeft,
        DPadRight
    }

    /// <summary>
    /// Player.DirectionHandler casts 0 to 3 straight onto these.
    /// </summary>
    public enum UnitDirection
    {
        Left,
        Right,
        Up,
        Down
    }

    /// <summary>
    /// The same numbers as UnitDirection, and None for the idle pad.
    /// </summary>
    public enum DPadDirection
    {
        Left,
        Right,
        Up,
        Down,
        None
    }

    public enum Swipe
    {
        Up,
        Right,
        Down,
        Left
    }

    public enum UnitType
    {
        Player
    }
}
