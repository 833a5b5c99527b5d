/*
 * Motor contract with a position setter, a full-rotation count, enabled and inverted flags, and an
 * UpdateMotor event.
 */
using System;
using SymeBex.Devices.Models;

namespace SymeBex.Interfaces
{
    public interface IMotor
    {
        int FullRotation { get; }
        void SetPosition(int position);
        bool IsEnabled { get; }
        bool Inverted { get; set; }
        event EventHandler<MotorEventArgs> UpdateMotor;
    }
}
