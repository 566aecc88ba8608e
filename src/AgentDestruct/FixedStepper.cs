namespace AgentDestruct
{
    /// <summary>
    /// Accumulates frame time and releases it in whole simulation steps. The simulation advances a fixed
    /// step at a time, and a frame is allowed to contain several steps.
    /// </summary>
    public sealed class FixedStepper
    {
        private readonly float interval;
        private float accumulated;

        public FixedStepper(float interval)
        {
            this.interval = interval;
        }

        /// <summary>Adds the frame time and returns how many whole steps are now due.</summary>
        public int Advance(float deltaTime)
        {
            // A non-positive interval gives one step per frame with positive time and keeps
            // nothing accumulated.
            if (interval <= 0f)
                return deltaTime > 0f ? 1 : 0;

            accumulated += deltaTime;
            // Example: interval 0.02 and 0.05 accumulated gives 2 steps, leaving 0.01 for the next
            // frame.
            int steps = (int)(accumulated / interval);
            if (steps > 0)
                accumulated -= steps * interval;
            return steps;
        }
    }
}
