/*
 * Routes log4net's repository for LogHelper's assembly into a MemoryAppender. Then it checks that
 * LogHelper.Error writes exactly one Error-level event carrying the message and the very exception
 * instance passed in.
 */
using System;
using CalneVel;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Xunit;

public class LogHelperTests
{
    [Fact]
    public void Error_LogsAtErrorWithException()
    {
        var memory = new MemoryAppender();
        // Configuring the repository of LogHelper's own assembly makes its loggers write to this
        // appender.
        BasicConfigurator.Configure(LogManager.GetRepository(typeof(LogHelper).Assembly), memory);
        var failure = new InvalidOperationException("boom");

        LogHelper.Error("request failed", failure);

        LoggingEvent logged = Assert.Single(memory.GetEvents());
        Assert.Equal(Level.Error, logged.Level);
        Assert.Equal("request failed", logged.RenderedMessage);
        Assert.Same(failure, logged.ExceptionObject);
    }
}
