/*
 * Collects formatted log messages into four in-memory lists, so that a job can copy them into its
 * own logs afterwards. Log filters each message through IsEnabled, stamps it with a 12-hour clock
 * time to the millisecond, and appends it to AllMessages and then to the lists its level belongs
 * to. Clear empties all four lists together.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace SelleNex.KYSSEntities.Utility
{
    /// <summary>
    /// Keeps the messages logged at or above a minimum level, timestamped as the job logs are,
    /// sorted by kind so that a job can merge them into its own logs.
    /// </summary>
    public class ProgressLogger : ILogger
    {
        private readonly LogLevel _minimumLevel;

        public ProgressLogger(LogLevel minimumLevel)
        {
            _minimumLevel = minimumLevel;
        }

        public List<string> AllMessages { get; } = new List<string>();
        public List<string> InformationAndUp { get; } = new List<string>();
        public List<string> Warnings { get; } = new List<string>();
        public List<string> Errors { get; } = new List<string>();

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
            {
                return;
            }
            var message = $"{DateTime.Now:hh:mm:ss.fff tt} : {formatter(state, exception)}";
            AllMessages.Add(message);
            // Information, Warning, Error and Critical all land here. Trace and Debug, when the
            // minimum lets them through, go only to AllMessages.
            if (logLevel >= LogLevel.Information)
            {
                InformationAndUp.Add(message);
            }
            // The two branches exclude each other: Warning goes to Warnings, while Error and
            // Critical go to Errors.
            if (logLevel == LogLevel.Warning)
            {
                Warnings.Add(message);
            }
            else if (logLevel >= LogLevel.Error)
            {
                Errors.Add(message);
            }
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // None is never logged, so a minimum of None logs nothing, since no other level
            // reaches it.
            return logLevel != LogLevel.None && logLevel >= _minimumLevel;
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            // Scopes are not tracked, and callers get null back.
            return null;
        }

        public void Clear()
        {
            AllMessages.Clear();
            InformationAndUp.Clear();
            Warnings.Clear();
            Errors.Clear();
        }
    }
}
