// Stand-in for the Windows Task Scheduler (the TaskScheduler package reaches it through COM,
// which Mono lacks). It holds only the members that ProcessEx calls: a registered definition is
// kept in this process, FindTask finds it, Run starts its programs, DeleteTask removes it.
// The build compiles this file in place of the package wherever the OS is not Windows.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Win32.TaskScheduler
{
    public enum TaskRunLevel { LUA, Highest }

    public class ExecAction
    {
        public string Path;
        public string Arguments;
        public string WorkingDirectory;

        public ExecAction(string path, string arguments, string workingDirectory)
        {
            Path = path;
            Arguments = arguments;
            WorkingDirectory = workingDirectory;
        }
    }

    public class RegistrationInfo { public string Description { get; set; } }

    public class TaskSettings
    {
        public ProcessPriorityClass Priority { get; set; }
        public bool AllowDemandStart { get; set; }
        public bool DisallowStartIfOnBatteries { get; set; }
        public bool StopIfGoingOnBatteries { get; set; }
    }

    public class TaskPrincipal { public TaskRunLevel RunLevel { get; set; } }

    public class TaskDefinition
    {
        public RegistrationInfo RegistrationInfo = new RegistrationInfo();
        public List<ExecAction> Actions = new List<ExecAction>();
        public TaskSettings Settings = new TaskSettings();
        public TaskPrincipal Principal = new TaskPrincipal();
    }

    public class Task
    {
        private readonly TaskDefinition _definition;

        internal Task(TaskDefinition definition)
        {
            _definition = definition;
        }

        /// <summary>
        /// Starts each action's program directly from the calling process and ignores Settings and
        /// Principal. A RunLevel of LUA therefore does not lower the rights, unlike the Windows
        /// task scheduler, which runs the task under its principal.
        /// </summary>
        public void Run()
        {
            foreach (ExecAction action in _definition.Actions)
            {
                ProcessStartInfo info = new ProcessStartInfo(action.Path, action.Arguments ?? "");
                info.UseShellExecute = false;
                info.WorkingDirectory = action.WorkingDirectory ?? "";
                Process.Start(info);
            }
        }
    }

    public class TaskFolder
    {
        internal static readonly Dictionary<string, TaskDefinition> Tasks = new Dictionary<string, TaskDefinition>();

        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            lock (Tasks) Tasks[path] = definition;
            return new Task(definition);
        }

        public void DeleteTask(string name, bool exceptionOnNotExists)
        {
            lock (Tasks)
                if (!Tasks.Remove(name) && exceptionOnNotExists)
                    throw new ArgumentException("No such task: " + name);
        }
    }

    public class TaskService : IDisposable
    {
        public TaskFolder RootFolder { get; } = new TaskFolder();

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        public Task FindTask(string name, bool searchAllFolders)
        {
            lock (TaskFolder.Tasks)
            {
                TaskDefinition definition;
                return TaskFolder.Tasks.TryGetValue(name, out definition) ? new Task(definition) : null;
            }
        }

        /// <summary>
        /// Empty here, while the real TaskService closes its connection to the scheduler.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
