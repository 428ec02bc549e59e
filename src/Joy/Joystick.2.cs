namespace Joy
{
    public delegate void ButtonPressCallback(Joystick Joystick, int ID);
}
