// Logger's log4net configuration, read from log4net.config next to the program.
[assembly: log4net.Config.XmlConfigurator(ConfigFile = "log4net.config")]
