/*
 * Implements ILogger with a queue of strings; the constructor is private, so only this class can
 * create instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Windows.Threading;
using SymeBex.Interfaces;

namespace SymeBex
{
    public class SoldeNiaLoggerAsync : ILogger
    {
        Queue<String> logQueue = new Queue<String>();

        private SoldeNiaLoggerAsync()
        {
            
        }

        public void Log(String data)
        {
        }
    }
}
