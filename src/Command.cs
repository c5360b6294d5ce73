/*
 * Parses a text command definition into CommandBase components attached to a template's GameObject
 * and runs them. CreateCommands strips spaces and splits a braced list on braces and semicolons.
 * ResolveCommand splits each piece into a name and an argument list at the parentheses.
 * InstantiateCommand adds the component named "Command" plus that name. ResolveParameters turns
 * each comma-separated argument into a literal ParameterBase, or into a resolved TemplateParameter
 * when it starts with '$'.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class Command
{
    //========================================================//

    public static IEnumerable<CommandBase> CreateCommands (this TemplateBase template, string commandDefinition)
    {
        // An empty definition yields one plain CommandBase, whose Execute does nothing, rather
        // than an empty sequence.
        if (commandDefinition.Any() == false)
        {
            return new CommandBase[1]{ new CommandBase() };
        }

        List<CommandBase> commands = new List<CommandBase>();
        // Null commands
        {
            // Removing every space makes "Show( A , B )" parse like "Show(A,B)", but it also
            // removes spaces inside literal arguments.
            commandDefinition = commandDefinition.Replace(" ", string.Empty);
        }

        // Create commands
        {
            if (commandDefinition.StartsWith("{"))
            {
                // Example: "{Apply;Load(Level2)}" gives "Apply" and "Load(Level2)".
                // RemoveEmptyEntries drops the empty pieces left by the closing ";}".
                string[] definitions = commandDefinition.Split(new string[]{"{", ";", "}"}, System.StringSplitOptions.RemoveEmptyEntries); 
                foreach (string currentDefinition in definitions)
                {
                    commands.Add(template.CreateCommand(currentDefinition));
                }
            }
            else
            {
                // Without a leading brace the whole text is one command, so any semicolons stay
                // inside it.
                commands.Add(template.CreateCommand(commandDefinition));
            }
        }

        return commands.Where(command => command != null);
    }

    public static void Execute (this IEnumerable<CommandBase> commands)
    {
        foreach (CommandBase command in commands)
        {
            command.Execute();
        }
    }

    private static CommandBase CreateCommand (this TemplateBase template, string commandDefinition)
    {
        return ResolveCommand(template, commandDefinition);
    }

    private static CommandBase ResolveCommand (TemplateBase template, string commandDefinition)
    {
        CommandBase r = null;

        // Example: "Load(Level2)" gives "Load" and "Level2", and "Quit" gives only "Quit".
        // "Show()" also gives one piece, because the empty argument list is dropped. Nested
        // parentheses give three or more pieces and reach the error branch.
        string[] subDefinitions= commandDefinition.Split(new char[]{ '(', ')' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (subDefinitions.Length == 1)
        {
            r = template.InstantiateCommand(subDefinitions.First());
        }
        else if (subDefinitions.Length == 2)
        {
            r =  template.InstantiateCommand(subDefinitions.First());
            if (r != null)
            {
                r.Parameters.AddRange(template.ResolveParameters(subDefinitions.Last()));
            }
        }
        else
        {
            // Error message
            {
                Debug.LogError(string.Format("Can't configurate command: {0};", template.name));
            }
        }

        return r;
    }

    private static List<IParameter> ResolveParameters (this TemplateBase template, string parameters)
    {
        List<IParameter> r = new List<IParameter>();
        
        string[] parameterDefenitions = parameters.Split(new char[]{ ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string currentParameterDefenition in parameterDefenitions)
        {
            if (currentParameterDefenition[0] == '$')
            {
                // Every '$' is removed, not only the first, so "$Vol$ume" looks up "Volume".
                string parameterTemplateName = currentParameterDefenition.Replace("$", string.Empty);
                TemplateParameter parameter = template.ResolveTemplate<TemplateParameter>(parameterTemplateName);
                if (parameter != null)
                {
                    r.Add(parameter);
                }
                else
                {
                    // Error message
                    {
                        Debug.LogError(string.Format("Can't resolve parameter: {0}", parameterTemplateName));
                    }
                }
            }
            else
            {
                // Literal arguments are always stored as strings, so ValueAsFloat or
                // ValueAsInteger on them returns 0.
                r.Add(new ParameterBase{ Value = currentParameterDefenition });                
            }
        }

        return r;
    }

    private static CommandBase InstantiateCommand (this TemplateBase t, string name)
    {
        // Adding a component by string name maps "Apply" to CommandApply. An unknown name yields
        // null, which is logged and returned to the caller.
        CommandBase r = t.gameObject.AddComponent("Command" + name) as CommandBase;
        if (r != null)
        {
            r.Parent = t;
            return r;
        }
        else
        {
            Debug.LogError(string.Format("Command can't be instantiated: {0}", name));
        }
        return null;
    }

    //========================================================//
}
