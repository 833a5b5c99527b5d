/*
 * Event data for a motor: position and velocity as signed ints, acceleration unsigned; each value
 * defaults to zero and stays settable afterwards.
 */
using System;

namespace SymeBex.Devices.Models
{
    public class MotorEventArgs : EventArgs
    {
        public int Position { get; set; }
        public int Velocity { get; set; }
        public uint Acceleration { get; set; }

        public MotorEventArgs(int position = 0, int velocity = 0, uint acceleration = 0)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
        }
    }
}
