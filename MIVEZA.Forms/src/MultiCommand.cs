namespace MIVEZA.Forms
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Represents an <see cref="IMultiCommand">IMultiCommand</see> implementation.
	/// </summary>
    [Guid("522A9862-27F7-4d2c-A082-AB1CDFA91E8A")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MultiCommand : IMultiCommand, ICommand
	{
        /// <summary>
		/// List of commands.
		/// </summary>
        protected List<ICommand> commands = new List<ICommand>();

		/// <summary>
		/// Gets a read-only collection of all registered commands.
		/// </summary>
		public ReadOnlyCollection<ICommand> Commands
		{
			get
			{
				// The wrapper is a live view: commands added later appear in it, but callers
				// cannot change the list through it.
				return new ReadOnlyCollection<ICommand>(this.commands);
			}
		}

		/// <summary>
		/// Adds a <see cref="ICommand" /> to the MultiCommand.
		/// </summary>
		/// <param name="command">Command to add to the MultiCommand.</param>
		public void Add(ICommand command)
		{
			// Redo runs commands in the order they were added, and Undo runs them in reverse.
			this.commands.Add(command);
		}

		/// <summary>
		/// Clears all <see cref="ICommand">ICommands</see>.
		/// </summary>
		public void Clear()
		{
			this.commands.Clear();
		}

		/// <summary>
		/// Gets the <see cref="ICommand" /> count.
		/// </summary>
		public int Count
		{
			get
			{
				return this.commands.Count;
			}
		}
        
		/// <summary>
		/// Gets the <see cref="ICommand" /> count.
		/// </summary>
		int IMultiCommand.Count
		{
			get
			{
				return this.Count;
			}
		}

		/// <summary>
		/// A redo operation is carried out for MultiCommand.
		/// </summary>
		/// <returns><c>true</c> on success, otherwise <c>false</c>.</returns>
		public virtual bool Redo()
		{
			// With no commands both loops are skipped, and the result is true.
			int i;
			
			// Carry out a redo by scanning the ICommands and calling redo for each subcommand.
			for (i = 0; i < this.commands.Count; ++i)
			{
				ICommand cmd = this.commands[i];
				if (!cmd.Redo())
				{
					// The command has not been redone, break.
					break;
				}
			}
			
			// Check to see if all the ICommands have been redone successfully, if not undo any ICommands that have been redone successfully.
			if (i < this.commands.Count)
			{
				// Rollback covers only the commands before index i; the failing command is not
				// undone. With four commands and the third (i = 2) failing, commands 1 and then 0
				// are undone. If a rollback undo fails, the earlier commands stay applied, and
				// false is still returned.
				for (int j = i - 1; j >= 0; --j)
				{
					ICommand cmd = this.commands[j];
					if (!cmd.Undo())
					{
						// This command has not been undone, break.
						break;
					}
				}
				
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// An undo operation is carried out for MultiCommand.
		/// </summary>
		/// <returns><c>true</c> on success, otherwise <c>false</c>.</returns>
		public virtual bool Undo()
		{
			int i;
			
			// Carry out an undo by scanning the commands and calling undo for each subcommand.
			for (i = this.commands.Count-1; i >= 0; --i)
			{
				ICommand cmd = this.commands[i];
				if (!cmd.Undo())
				{
					// This command has not been undone, break.
					break;
				}
			}
			
			// Check to see if all the commands have been undone successfully, if not redo any commands that have been undone successfully.
			if (i >= 0)
			{
				// This mirrors Redo. With four commands and the undo of index 1 failing, commands
				// 2 and then 3 are redone. A failed redo stops the restore, and false is still
				// returned.
				for (int j = i + 1; j < this.commands.Count; ++j)
				{
					ICommand cmd = this.commands[j];
					if (!cmd.Redo())
					{
						// This command has not been redone, break.
						break;
					}
				}
				
				return false;
			}
			
			return true;
		}
	}
}
