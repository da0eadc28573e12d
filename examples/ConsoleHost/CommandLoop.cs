/*
 * Drives the app from typed text, playing the part of the phone's views. RunAsync prints the help
 * and the first screen, then reads lines and hands each to ExecuteAsync. It stops on "quit", at
 * the end of input, or when the presenter has no screen left. ExecuteAsync finds properties,
 * commands and methods on the presenter's current view model by reflection. It then waits for the
 * presenter's pending work and a short delay before Show prints the screen. Show remembers the
 * last screen and the blocks it printed, so a repeat on that screen prints only what changed.
 * Typed item numbers count from 1 and become objects through Pick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core.ViewModels;

namespace TotalBattleHelper.ConsoleHost
{
    /// <summary>
    /// Reads typed commands and acts on the current screen the way its activity would.
    /// </summary>
    public class CommandLoop
    {
        public const string Help =
            "commands: show | set <Property> <value or list item number> | run <Command> [<List>] [<n>] | item <List> <n> <Command> | call <Method> [<text>] | tab <n> | back | quit";

        private readonly ConsoleApp _host;
        /// <summary>
        /// The screen and blocks printed last. Clearing _shownScreen makes the next Show print
        /// every block again.
        /// </summary>
        private object _shownScreen;
        private List<string> _shownBlocks = new List<string>();

        public CommandLoop(ConsoleApp host)
        {
            _host = host;
        }

        public async Task RunAsync()
        {
            _host.Out.WriteLine(Help);
            Show();
            // The loop ends once the presenter's stack is empty, for example after back closes the
            // last screen.
            while (_host.Presenter.Top != null)
            {
                _host.Out.Write("$ ");
                var line = _host.In.ReadLine();
                // A null line means the input has ended, as when a piped file has been read to its
                // end.
                if (line == null || line.Trim() == "quit")
                {
                    return;
                }
                // Program turns Echo on only for redirected input, so piped commands appear next
                // to their output.
                if (_host.Echo)
                {
                    _host.Out.WriteLine(line);
                }
                try
                {
                    await ExecuteAsync(line.Trim());
                }
                catch (Exception ex)
                {
                    // Invoking a method by reflection wraps its exception in
                    // TargetInvocationException, so the inner message is printed. Any failure is
                    // printed and the loop goes on, including a missing word (an index out of
                    // range) or a bad number.
                    _host.Out.WriteLine($"(failed: {(ex as TargetInvocationException)?.InnerException?.Message ?? ex.Message})");
                }
            }
        }

        /// <summary>
        /// Runs one typed command and waits for what it started.
        /// </summary>
        public async Task ExecuteAsync(string line)
        {
            // Empty entries are dropped, so a blank line has no words, FirstOrDefault gives null,
            // and the line acts like "show".
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var screen = _host.Presenter.Current;
            switch (words.FirstOrDefault())
            {
                case null:
                case "show":
                    // Forgetting the shown screen makes the following Show print the whole screen,
                    // not just the changes.
                    _shownScreen = null;
                    break;
                case "help":
                    _host.Out.WriteLine(Help);
                    return;
                case "set":
                    // The words after the name are joined again with single spaces, so "set Name a
                    // b" sets "a b".
                    Set(screen, words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "run":
                    await RunCommand(screen, words[1], words.Skip(2).ToArray());
                    break;
                case "item":
                    // Runs a command of a list item itself: "item X 2 Y" runs command Y of the
                    // second item in list X, with no arguments.
                    await RunCommand(Item(screen, words[1], words[2]), words[3], new string[0]);
                    break;
                case "call":
                    // On the main screen, the methods of MainActivity's view model as well as the tab's.
                    screen = screen.GetType().GetMethod(words[1]) == null ? _host.Presenter.Top : screen;
                    // The method is looked up on the current screen first and, failing that, on
                    // the top screen. A method with any parameters gets one argument: every
                    // remaining word joined into a single string.
                    var method = screen.GetType().GetMethod(words[1]) ?? throw new InvalidOperationException($"no method {words[1]} here");
                    var arguments = method.GetParameters().Length == 0 ? null : new object[] { string.Join(" ", words.Skip(2)) };
                    // A returned Task is awaited; a void or non-Task result counts as already
                    // done.
                    await (method.Invoke(screen, arguments) as Task ?? Task.CompletedTask);
                    break;
                case "tab":
                    // Tabs are typed from 1. With three tabs, "tab 3" selects index 2, while "tab
                    // 0" or "tab 4" throws and leaves the selection unchanged.
                    var tab = int.Parse(words[1]) - 1;
                    _host.Presenter.TabIndex = tab >= 0 && tab < _host.Presenter.Tabs.Count ? tab : throw new InvalidOperationException("no such tab here");
                    break;
                case "back":
                    await _host.Presenter.Back();
                    break;
                default:
                    _host.Out.WriteLine(Help);
                    return;
            }
            // Settle waits for the Continue calls and language changes that event handlers queued
            // while the command ran.
            await _host.Presenter.Settle();
            // A person takes longer than the view models' 50 ms tap delay before the next command,
            // so what a command started without awaiting (an edit opening its panel) has finished.
            await Task.Delay(100);
            Show();
        }

        /// <summary>
        /// Prints the current screen; on the screen shown last, only the values and lists that
        /// changed.
        /// </summary>
        public void Show()
        {
            var presenter = _host.Presenter;
            if (presenter.Top == null)
            {
                return;
            }
            var screen = presenter.Current;
            // The header names the top screen without "ViewModel", but takes its title from the
            // current screen, which is the selected tab on the main screen.
            var blocks = new List<string> { $"== {Name(presenter.Top)}{(screen is BaseViewModel { Title: string title } ? ": " + title : string.Empty)}" };
            if (presenter.Top is MainViewModel)
            {
                // Tabs are numbered from 1, as "tab" expects, and the selected tab is marked with
                // "*".
                blocks.Add("tabs: " + string.Join("  ", presenter.Tabs.Select((x, i) => $"{i + 1}. {Name(x)}{(x == screen ? "*" : string.Empty)}")));
            }
            foreach (var property in Properties(screen))
            {
                var value = property.GetValue(screen);
                // Strings are enumerable, so they are excluded here and print as single values.
                // Each other list prints one numbered row per item, numbered as Pick counts. Null
                // values print nothing.
                if (value is IEnumerable list && !(value is string))
                {
                    var rows = list.Cast<object>().Select((x, i) => $"{Environment.NewLine}  {i + 1}. {Row(x)}");
                    blocks.Add($"{property.Name}:{string.Concat(rows)}");
                }
                else if (value != null)
                {
                    blocks.Add($"{property.Name}: {Row(value)}");
                }
            }
            // Unlike Properties, this lists every ICommand property, including inherited ones.
            var commands = screen.GetType().GetProperties().Where(x => typeof(ICommand).IsAssignableFrom(x.PropertyType)).Select(x => x.Name);
            blocks.Add("commands: " + string.Join(", ", commands));

            // Blocks are compared as whole strings. On the same screen, a list reprints in full
            // when any one row differs; on a new screen every block prints.
            var changed = screen == _shownScreen ? blocks.Except(_shownBlocks).ToList() : blocks;
            _host.Out.WriteLine(changed.Count == 0 ? "(no change)" : string.Join(Environment.NewLine, changed));
            _shownScreen = screen;
            _shownBlocks = blocks;
        }

        /// <summary>
        /// For example, "MainViewModel" becomes "Main".
        /// </summary>
        private static string Name(object screen) => screen.GetType().Name.Replace("ViewModel", string.Empty);

        /// <summary>
        /// The screen's own values and lists: what its layout shows.
        /// </summary>
        private static IEnumerable<PropertyInfo> Properties(object screen) =>
            screen.GetType().GetProperties()
                  .Where(x => x.DeclaringType.Assembly == typeof(BaseViewModel).Assembly && x.GetIndexParameters().Length == 0)
                  .Where(x => !typeof(ICommand).IsAssignableFrom(x.PropertyType) && !typeof(Delegate).IsAssignableFrom(x.PropertyType))
                  .Where(x => x.Name != nameof(BaseViewModel.IsBusy) && x.Name != nameof(BaseViewModel.TextSource) && x.Name != nameof(BaseViewModel.Title));

        /// <summary>
        /// What the item template of each list shows.
        /// </summary>
        private static readonly Dictionary<string, string[]> Columns = new Dictionary<string, string[]>
        {
            ["ProfitModel"] = new[] { "Name", "UnitTypeToBringText", "MinArmySizeText", "MinLosses", "MaxLosses", "LeadershipRequiredText", "ValorPerGoldFactorText" },
            ["BuildingCostModel"] = new[] { "Level", "LumberText", "IronText", "StoneText", "BlueprintsText" },
            ["ResearchModel"] = new[] { "Name", "Level_1", "Level_2", "Level_3", "Level_4", "Level_5", "Level_6", "Level_7", "Level_8", "Level_9", "Level_10", "Total" },
            ["UnitModel"] = new[] { "Name", "Tier", "TroopType", "Cost", "IsSelected" },
            ["DoomsDayResultModel"] = new[] { "Name", "Count", "TotalStrength" },
            ["SquadModel"] = new[] { "NameText", "Type" },
            ["CreatureModel"] = new[] { "Name", "Tier", "Count" },
            ["CryptModel"] = new[] { "Name", "CryptType" },
            ["BuildingModel"] = new[] { "Name", "LevelText", "CountText" },
            ["VipPointsModel"] = new[] { "StringValue", "Count" },
            ["TarModel"] = new[] { "StringValue", "Count" },
            ["UnitMod"] = new[] { "Unit", "HealthMod", "StrengthMod" },
        };

        /// <summary>
        /// A type without an entry in Columns prints as Text gives it. A listed type prints
        /// "name=value" per column, leaving out nulls and false flags, so a UnitModel whose
        /// IsSelected is false shows no IsSelected.
        /// </summary>
        private static string Row(object item)
        {
            if (!Columns.TryGetValue(item.GetType().Name, out var columns))
            {
                return Text(item);
            }
            var values = columns.Select(x => (Name: x, Value: item.GetType().GetProperty(x).GetValue(item)))
                                .Where(x => x.Value != null && !(x.Value is bool flag && !flag))
                                .Select(x => $"{x.Name}={Text(x.Value)}");
            return string.Join(", ", values);
        }

        /// <summary>
        /// Prefers a string FullName, then a string Name. When neither exists or gives a string, it
        /// falls back to the trimmed ToString.
        /// </summary>
        private static string Text(object value) =>
            (value.GetType().GetProperty("FullName") ?? value.GetType().GetProperty("Name"))?.GetValue(value) as string ?? value.ToString()?.Trim();

        /// <summary>
        /// Sets a value; a property of a list's item type takes the number of an item.
        /// </summary>
        private void Set(object screen, string name, string value)
        {
            var property = screen.GetType().GetProperty(name) ?? throw new InvalidOperationException($"no value {name} here");
            object converted;
            // Strings are stored as typed, and bools go through bool.Parse ("true" or "false", in
            // any case). Any other type is taken as an item type: the value is a 1-based number
            // into the first list property of that item type.
            if (property.PropertyType == typeof(string))
            {
                converted = value;
            }
            else if (property.PropertyType == typeof(bool))
            {
                converted = bool.Parse(value);
            }
            else
            {
                converted = Pick(Lists(screen, property.PropertyType).First(), value);
            }
            property.SetValue(screen, converted);
        }

        /// <summary>
        /// Runs a command; one that takes an item gets item n of the named list, or of the one list
        /// of that type.
        /// </summary>
        private async Task RunCommand(object target, string name, string[] arguments)
        {
            // The exact name is tried first, then the name with "Command" added, so "run
            // Calculate" finds CalculateCommand.
            var property = target.GetType().GetProperty(name) ?? target.GetType().GetProperty(name + "Command") ?? throw new InvalidOperationException($"no command {name} here");
            var command = property.GetValue(target);
            object parameter = null;
            // The first type argument of a generic command is taken as its item type. A
            // non-generic command runs with a null parameter.
            var itemType = command.GetType().IsGenericType ? command.GetType().GetGenericArguments()[0] : null;
            if (itemType != null)
            {
                // Two arguments name a list and a number. One argument is a number into the first
                // list of the item type. With no arguments, the index error ends up printed by
                // RunAsync.
                parameter = arguments.Length > 1
                    ? Item(target, arguments[0], arguments[1])
                    : Pick(Lists(target, itemType).First(), arguments[0]);
            }
            // Async commands are awaited so their work is done before Settle and Show; other
            // commands run through Execute.
            if (command is MvxAsyncCommandBase asyncCommand)
            {
                await asyncCommand.ExecuteAsync(parameter);
            }
            else
            {
                ((ICommand)command).Execute(parameter);
            }
        }

        private static object Item(object screen, string listName, string number) =>
            Pick((IEnumerable)screen.GetType().GetProperty(listName).GetValue(screen), number);

        /// <summary>
        /// The item of a list by its number as shown, counting from 1.
        /// </summary>
        private static object Pick(IEnumerable list, string number) =>
            list.Cast<object>().ElementAt(int.Parse(number) - 1);

        /// <summary>
        /// A property counts as a list of itemType when its type is generic, its first type
        /// argument is itemType and it is enumerable. Callers take the first match in reflection's
        /// property order.
        /// </summary>
        private static IEnumerable<IEnumerable> Lists(object screen, Type itemType) =>
            screen.GetType().GetProperties()
                  .Where(x => x.PropertyType.IsGenericType && x.PropertyType.GetGenericArguments()[0] == itemType && typeof(IEnumerable).IsAssignableFrom(x.PropertyType))
                  .Select(x => (IEnumerable)x.GetValue(screen));
    }
}
