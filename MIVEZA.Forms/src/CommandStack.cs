using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace MIVEZA.Forms
{
	/// <summary>Implements a memory-limited stack of <see cref="ICommand"/> instances with notifications and unlimited levels of undos and redos.</summary>
	/// <remarks>
	/// <para>A full element containing the maximum number of commands representing the maximum number of actions results in the stack's <see cref="Overflow"/> property returning true.</para>
	/// <para>At any point during a given session, the top of the stack is the rightmost non-empty or non-undone element.  When the stack is empty or everything has been undone, the top of the stack is a conceptual position left-of the left-most element.</para>
	/// </remarks>
	[Guid("9D2FBAD3-003E-419d-AF30-6BD533D3BADC")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(ICommandStackEvents))]
	public class CommandStack : ICommandStack,
		#pragma warning disable 0253
		ICommand
		#pragma warning restore 0253
	{
		/// <summary>The position in the stack just after the top of the stack</summary>
		/// <remarks>
		/// <para>This is used when determining if the stack is out of undos vs if the stack is out of modifications.</para>
		/// <para>When this position equals the <see cref="Count"/>, then the stack is out of redos.</para>
		/// </remarks>
		protected int position;

		/// <summary>See <see cref="Overflow"/></summary>
		protected bool overflow;

		/// <summary>See <see cref="Modified"/></summary>
		protected bool modified;

		/// <summary>The stack itself</summary>
		protected ArrayList buffer;

		/// <summary>The <see cref="ICommand"/> instance that resulted in the <see cref="Modified"/> property the last time it returned false</summary>
		/// <remarks>
		/// If we are saved and undone with no push, then we are saved.
		/// But if this is null and the <see cref="position"/> is at zero, when the stack is undone as far as it can be, the hypothetical command before the base of the stack is this value.
		/// </remarks>
		protected ICommand unmodifiedCommand;


		int ICommandStack.Position
		{
			get
			{
				return Position;
			}
		}

		bool ICommandStack.Modified
		{
			get
			{
				return Modified;
			}

			set
			{
				Modified = value;
			}
		}

		int ICommandStack.Capacity
		{
			get
			{
				return Capacity;
			}
		}

		int ICommandStack.Count
		{
			get
			{
				return Count;
			}
		}

		bool ICommandStack.CanUndo
		{
			get
			{
				return CanUndo;
			}
		}

		bool ICommandStack.CanRedo
		{
			get
			{
				return CanRedo;
			}
		}

		bool ICommandStack.Overflow
		{
			get
			{
				return Overflow;
			}
		}

		/// <summary>Instantiates a <see cref="CommandStack"/> with the given limit on the number of elements in the stack.</summary>
		public CommandStack(int capacity)
		{
			// Can't create a capacity-zero ArrayList
			buffer =
					capacity <= 0
					? new ArrayList(1)
					: new ArrayList(capacity)
					;
		}

		/// <summary>Gets or sets the maximum number of elements in the stack.</summary>
		public int Capacity
		{
			get
			{
				return buffer.Capacity;
			}

			set
			{
				// ArrayList throws ArgumentOutOfRangeException if the new value is less than
				// Count. Push trims the oldest command when Count reaches this value, so Count
				// never exceeds it.
				buffer.Capacity = value;
			}
		}

		/// <summary>Gets the number of commands stored in the stack.</summary>
		public int Count
		{
			get
			{
				return buffer.Count;
			}
		}

		/// <summary>Gets the whether or not the stack can be undone further.</summary>
		public bool CanUndo
		{
			get
			{
				return position > 0;
			}
		}

		/// <summary>Gets the whether or not the stack can be redone further.</summary>
		public bool CanRedo
		{
			get
			{
				return position < Count;
			}
		}

		/// <summary>Returns a bool indicating whether or not a command has been discarged because of a full stack.</summary>
		/// <remarks>Once set to <see langword="true"/>, it can only be unset by calling <see cref="Clear"/>.</remarks>
		public bool Overflow
		{
			get
			{
				return overflow;
			}
		}

		/// <summary>Gets the position of intereset within the list.</summary>
		/// <remarks>This ranges between zero inclusive and <see cref="Count"/> inclusive.</remarks>
		public int Position
		{
			get
			{
				return position;
			}
		}

		/// <summary>Push a command onto the top of the stack.</summary>
		public void Push(ICommand command)
		{
			// The Command pattern implies that if we push a command, a
			// sequence of undos, and then another push would alter the forward
			// states that have been undone

			while (position < Count) buffer.RemoveAt(Count - 1);

			// Update the stack, removing the base if needed because of the capacity

			if (Count == Capacity)
			{
				// When the stack is full the oldest command is dropped, and position shifts left
				// so it still points just after the same command. For example, with capacity 3
				// holding A,B,C at position 3, pushing D leaves B,C,D at position 3. Overflow
				// stays true until Clear, and Undo then keeps Modified true.
				buffer.RemoveAt(0);

				--position;

				overflow = true;
			}

			// The new command always lands at position, because the undone tail above it was
			// removed first.
			buffer.Add(command);
			++position;
		}

		/// <summary>Pop a command from the stack and return it.</summary>
		/// <returns>The <see cref="ICommand"/> at the top of the stack.</returns>
		public ICommand Pop()
		{
			ICommand ret = null;

			if (Count > 0)
			{
				ret = (ICommand) buffer[Count - 1];

				buffer.RemoveAt(Count - 1);

				// Position moves only if the popped command was applied; popping an undone command
				// leaves position where it was.
				if (position > Count) --position;
			}

			return ret;
		}

		/// <summary>Pop a command from the stack and return it.</summary>
		/// <remarks>This checks currentCommand before popping the command off the current stack.</remarks>
		/// <returns>The <see cref="ICommand"/> at the top of the stack.</returns>
		public ICommand Pop(bool currentCommand)
		{
			if (currentCommand)
			{
				while (position < Count) buffer.RemoveAt(Count - 1);
			}

			return Pop();
		}

		/// <summary>Undo the command at the top of the stack.</summary>
		public bool Undo()
		{
			if (!CanUndo) return false;

			// The most recently applied command sits at position - 1.
			ICommand command = (ICommand) buffer[position - 1];

			// Position changes only when the command reports success, so a failed undo leaves the
			// stack and Modified untouched.
			if (CanUndo && command.Undo())
			{
				--position;
				ICommand current = null;

				// At position 0, current stays null, which matches the null that NotifySaved
				// records when it saves at the base. The state counts as saved only when current
				// is the recorded command and no command has been discarded.
				if (position > 0) current = (ICommand) buffer[position - 1];

				// Derive the Modified property

				Modified = current != unmodifiedCommand || Overflow;

				return true;
			}
			
			return false;
		}

		/// <summary>Redo the command at the top of the stack.</summary>
		public bool Redo()
		{
			if (!CanRedo) return false;

			ICommand command = (ICommand) buffer[position];

			if (CanRedo && command.Redo())
			{
				++position;

				// After a redo, the command just redone is the top. A null unmodifiedCommand means
				// the save was at the base, so any redo counts as modified. Overflow is not
				// consulted here.
				Modified = unmodifiedCommand == null || command != unmodifiedCommand;

				return true;
			}
			
			return false;
		}

		/// <summary>Reset the stack position and clear out the stack.</summary>
		/// <remarks>This sets <see cref="modified"/> to false.</remarks>
		public void Clear()
		{
			buffer.Clear();
			position = 0;
			overflow = false;
			unmodifiedCommand = null;
			// Modified is assigned after the other fields are reset, so ModifiedChanged handlers
			// see an empty stack.
			Modified = false;
		}

		/// <summary>Gets the command at the given index in the stack.</summary>
		public ICommand this[int index]
		{
			get
			{
				return (ICommand) buffer[index];
			}
		}

		/// <summary>Gets or sets a bool indicating whether or not the user has made modifications to the data since the stack was cleared.</summary>
		/// <remarks>
		/// <para>If the stack is overflowing (<see cref="ICommandStack.Overflow"/>) it is taken that there have been modifications that cannot be seen, such that <see cref="Modified"/> returns true.</para>
		/// <para>The property is settable because the consumer of commands may have unchanged the modified flag with respect to some lower level of atomic commands, and so the client would know the state, where the stack object doesn't.</para>
		/// </remarks>
		public bool Modified
		{
			get
			{
				return modified;
			}

			set
			{
				// Don't fire events needlessly

				if (modified == value) return;

				modified = value;

				// Raised only on a real change and after the field is updated, so handlers read
				// the new value.
				if (ModifiedChanged != null) ModifiedChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>Fires when the pending changes flag becomes uncleared, and the flag has been cleared by user tinkerage (including rolling back cruft to the saved state).</summary>
		public event EventHandler ModifiedChanged;

		/// <summary>Notifies the stack that the serialized internal state of its commands has been serialized to a definitive storage place.</summary>
		public void NotifySaved()
		{
			// Store the command that would bring is to this state

			unmodifiedCommand = position > 0 ? (ICommand) this[position - 1] : null;

			// The command recorded above is the top applied command, or null at position 0; Undo
			// and Redo compare against it to work out Modified.
			Modified = false;
		}
	}
}
