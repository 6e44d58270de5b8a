/*
 * Shows a dialog with two text fields. LayoutFields sizes the two TFields and stacks them beside a
 * shared label column. OpenWithText clears both fields, wraps the prompt and installs the
 * commands. Paint, HandleKey and Update then run each frame. Only the focused field gets keys and
 * updates, and the right command always follows that field's clear command. Focus moves through
 * keyHold slots 2 and 8, which Dialog.HandleKey fills, or through a pointer release inside a
 * field. LayoutFields must run before OpenWithText, because the wrap width depends on margin.
 */
using Calvalor;
using lib;
using main;
using player;
using screen;
namespace model
{
	public sealed class TextInputDialog : Dialog, IActionListener
	{
		/// <summary>
		/// Prompt text wrapped into lines by OpenWithText and drawn inside the box by Paint.
		/// </summary>
		private string[] lines;
		public TField nameField;
		public TField contentField;
		private int margin;
		/// <summary>
		/// 0 means the name field has focus and 1 the content field.
		/// </summary>
		private int focusedIndex;
		private int lineCount;
		private int labelWidth;
		public TextInputDialog()
		{
			new Command("", 1000, null);
			this.nameField = new TField();
			this.contentField = new TField();
		}
		public void LayoutFields(string nameTitle, string contentTitle)
		{
			// The label column takes the wider of the two titles in Tahoma8Bold, so both fields
			// start at the same x. For example, title widths of 30 and 45 give 45.
			this.labelWidth = ((mFont.Tahoma8Bold.getWidth(nameTitle) <= mFont.Tahoma8Bold.getWidth(contentTitle)) ? mFont.Tahoma8Bold.getWidth(contentTitle) : mFont.Tahoma8Bold.getWidth(nameTitle));
			this.margin = 40;
			this.focusedIndex = 0;
			// Example with margin 40, CCanvas.width 320 and labelWidth 45: both fields start at x 95
			// and are 175 wide, so they end at 270, which is margin + 10 short of width. At width 176 or
			// less the margin drops to 10.
			if (CCanvas.width <= 176)
			{
				this.margin = 10;
			}
			this.nameField.x = this.margin + this.labelWidth + 10;
			// The name field sits rowHeight + 7 above the content field and each field is rowHeight + 2
			// high, which leaves a 5 pixel gap between them.
			this.nameField.y = CCanvas.height - 2 * CScreen.rowHeight - 50;
			this.nameField.width = CCanvas.width - 2 * this.margin - this.labelWidth - 20;
			this.nameField.height = CScreen.rowHeight + 2;
			this.nameField.isFocus = true;
			this.nameField.title = nameTitle;
			this.contentField.x = this.margin + this.labelWidth + 10;
			this.contentField.y = CCanvas.height - CScreen.rowHeight - 43;
			this.contentField.width = CCanvas.width - 2 * this.margin - this.labelWidth - 20;
			this.contentField.height = CScreen.rowHeight + 2;
			this.contentField.title = contentTitle;
			this.RightCommand = this.nameField.cmdClear;
		}
		public void OpenWithText(string text, Command leftCommand, Command centerCommand, int nameInputType, int contentInputType)
		{
			this.nameField.Text = "";
			this.nameField.InputType = nameInputType;
			this.contentField.Text = "";
			this.contentField.InputType = contentInputType;
			// The wrap width is three margins narrower than CCanvas.width, so margin must already be
			// set by LayoutFields.
			this.lines = mFont.Tahoma8Bold.WrapLinesToArray(text, CCanvas.width - this.margin * 3);
			// This count drives the box height in Paint.
			this.lineCount = mFont.Tahoma8Bold.WrapLines(text, CCanvas.width - this.margin * 3).Count;
			SupportClass.WriteLine("line value:" + this.lineCount);
			this.LeftCommand = leftCommand;
			this.CenterCommand = centerCommand;
			CCanvas.currentDialog = this;
		}
		public override void Paint(mGraphics g)
		{
			// Each wrapped line adds 13 to both the top offset and the height, so the box's bottom
			// edge stays at height - 5 - CScreen.softKeyHeight however many lines there are.
			CCanvas.frameDrawer.paintTextBox(g, this.margin, CCanvas.height - 85 - CScreen.softKeyHeight - this.lineCount * 13, CCanvas.width - (this.margin << 1), 80 + this.lineCount * 13, this.lines, null);
			mFont.Tahoma8Bold.drawString(g, this.nameField.title + ": ", this.nameField.x - this.labelWidth - 5, this.nameField.y + 5, 0);
			this.nameField.paint(g);
			// Restores the full clip after the first field paints, so the second label is drawn
			// with the full clip whatever that paint left set.
			g.setClip(0, 0, CCanvas.width, CCanvas.height);
			mFont.Tahoma8Bold.drawString(g, this.contentField.title + ": ", this.contentField.x - this.labelWidth - 5, this.contentField.y + 5, 0);
			this.contentField.paint(g);
			base.Paint(g);
		}
		public override void HandleKey(int keyCode)
		{
			// Keys go to the focused field first and are then mapped into keyHold slots by the
			// base class.
			if (this.focusedIndex == 0)
			{
				this.nameField.keyPressed(keyCode);
			}
			else
			{
				this.contentField.keyPressed(keyCode);
			}
			base.HandleKey(keyCode);
		}
		public override void Update()
		{
			// Slot 2 is checked before slot 8, so if both are held the content field gets focus.
			if (CCanvas.keyHold[2])
			{
				this.focusedIndex = 0;
			}
			if (CCanvas.keyHold[8])
			{
				this.focusedIndex = 1;
			}
			if (this.focusedIndex == 0)
			{
				this.nameField.isFocus = true;
				this.contentField.isFocus = false;
				// The right command switches each frame to the focused field's clear command.
				this.RightCommand = this.nameField.cmdClear;
				this.nameField.update();
			}
			else
			{
				this.nameField.isFocus = false;
				this.contentField.isFocus = true;
				this.RightCommand = this.contentField.cmdClear;
				this.contentField.update();
			}
			if (CCanvas.isTouch && CCanvas.isPointerJustRelease && CCanvas.isPointerClick)
			{
				if (CCanvas.isPointerIn(this.nameField.x, this.nameField.y, this.nameField.width, this.nameField.height))
				{
					this.focusedIndex = 0;
				}
				if (CCanvas.isPointerIn(this.contentField.x, this.contentField.y, this.contentField.width, this.contentField.height))
				{
					this.focusedIndex = 1;
				}
			}
			// Positions are reset every frame because RightCommand changes with focus. All three
			// commands sit at height - 26: left at width/2 - 160, centre width/2 - 35, right width/2 +
			// 88.
			if (this.LeftCommand != null)
			{
				this.LeftCommand.x = CCanvas.width / 2 - 160;
				this.LeftCommand.y = CCanvas.height - 26;
			}
			if (this.CenterCommand != null)
			{
				this.CenterCommand.x = CCanvas.width / 2 - 35;
				this.CenterCommand.y = CCanvas.height - 26;
			}
			if (this.RightCommand != null)
			{
				this.RightCommand.x = CCanvas.width / 2 + 88;
				this.RightCommand.y = CCanvas.height - 26;
			}
			base.Update();
		}
		public void perform(int actionId, object parameter)
		{
		}
	}
}
