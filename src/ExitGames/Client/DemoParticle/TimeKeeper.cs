/*
 * Decides when a periodic action is due: ShouldExecute turns true once more than Interval
 * milliseconds have passed since construction or the last Reset, or when it was set true, and
 * Reset starts the next period.
 */
namespace ExitGames.Client.DemoParticle
{
    public class TimeKeeper
    {
        int lastExecutionTime = System.Environment.TickCount;
        private bool shouldExecute = false;

        public TimeKeeper(int interval)
        {
            this.IsEnabled = true;
            this.Interval = interval;
        }

        public int Interval { get; set; }

        public bool IsEnabled { get; set; }

        public bool ShouldExecute
        {
            get
            {
                // With Interval 100 and a reset at tick 1000, this is false at 1100 and true at
                // 1101; IsEnabled false overrides both cases.
                return this.IsEnabled && (this.shouldExecute || System.Environment.TickCount - this.lastExecutionTime > this.Interval);
            }
            set
            {
                this.shouldExecute = value;
            }
        }

        public void Reset()
        {
            this.shouldExecute = false;
            this.lastExecutionTime = System.Environment.TickCount;
        }
    }
}
