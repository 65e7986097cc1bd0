namespace Evolution.Common
{
    /// <summary>
    /// Notifies a change of a value, with the value before and after it
    /// </summary>
    public delegate void ChangeHandler<T>(T oldValue, T newValue);
}
