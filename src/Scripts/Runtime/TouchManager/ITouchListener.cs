// Receives the touch events raised by ITouchInterface
public interface ITouchListener
{
    void OnTouchEvent(TouchEvent touchEvent, TouchInput touchInput);
}
