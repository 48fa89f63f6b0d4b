using UnityEngine;

/// <summary>
/// The on-screen stick: a touch at m_radius or more from its centre pushes the virtual input's axes
/// fully that way; letting go sets them back to 0.
/// </summary>
public class Joystick : TouchableUI
{
    public VirtualInput m_virtualInput;
    public float m_radius = 50;

    public override void Start()
    {
        base.Start();
        ResetOriginalPosition();
    }

    /// <summary>
    /// Takes the centre again after the stick was moved or scaled.
    /// </summary>
    public void ResetOriginalPosition()
    {
        m_offset = GameUtil.MultiplyElement(new Vector3(Width / 2, Height / 2, 0), transform.localScale);
        m_centerPos = transform.position + m_offset;
    }

    public override void TouchBegin(TouchResult touchResult)
    {
        TouchMove(touchResult);
    }

    public override void TouchMove(TouchResult touchResult)
    {
        Vector3 axis = (touchResult.m_currentPos - m_centerPos) / m_radius;
        SetAxis(ButtonState.Pressed, Mathf.Clamp(axis.x, -1, 1), Mathf.Clamp(axis.y, -1, 1));
    }

    public override void TouchEnd(TouchResult touchResult)
    {
        SetAxis(ButtonState.Up, 0, 0);
    }

    private void SetAxis(ButtonState state, float horizontal, float vertical)
    {
        m_virtualInput.SetInputState(InputStateType.Horizontal, state, horizontal);
        m_virtualInput.SetInputState(InputStateType.Vertical, state, vertical);
    }
}
