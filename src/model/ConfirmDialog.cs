/*
 * Shows a dialog with one input field. The constructor lays out a single focused TField and puts
 * its clear command on the right. Open resets the field, wraps the prompt and installs a fixed
 * left command plus the caller's centre command. The per-frame methods pass work to the field
 * before the base Dialog.
 */
using System;
using lib;
using main;
using screen;
namespace model
{
	public sealed class ConfirmDialog : Dialog
	{
		private string[] lines;
		public TField inputField;
		private int margin = 40;
		public ConfirmDialog()
		{
			// The margin is 40, or 10 when CCanvas.width is 176 or less. The field is inset margin +
			// 10 on both sides, so at width 320 it starts at 50 and is 220 wide.
			if (CCanvas.width <= 176)
			{
				this.margin = 10;
			}
			this.inputField = new TField();
			this.inputField.x = this.margin + 10;
			this.inputField.y = CCanvas.height - CScreen.rowHeight - 43;
			this.inputField.width = CCanvas.width - 2 * (this.margin + 10);
			this.inputField.height = CScreen.rowHeight + 2;
			this.inputField.isFocus = true;
			this.RightCommand = this.inputField.cmdClear;
		}
		public void Open(string text, Command centerCommand, int inputType)
		{
			try
			{
				this.inputField.Text = "";
				this.inputField.InputType = inputType;
				this.lines = mFont.Tahoma8Bold.WrapLinesToArray(text, CCanvas.width - (this.margin << 1));
				// A new left command is built on every call to Open.
				this.LeftCommand = new Command(CString.close, CCanvas.gI(), 8882, null);
				this.CenterCommand = centerCommand;
				// Command positions are set only here, because this dialog has no Update override
				// that would move them.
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
				CCanvas.currentDialog = this;
			}
			catch (Exception ex)
			{
				SupportClass.WriteStackTrace(ex);
			}
		}
		public override void Paint(mGraphics g)
		{
			// The box height stays 69 however many lines the prompt wraps into.
			CCanvas.frameDrawer.paintTextBox(g, this.margin, CCanvas.height - 77 - CScreen.softKeyHeight, CCanvas.width - (this.margin << 1), 69, this.lines, null);
			this.inputField.paint(g);
			base.Paint(g);
		}
		public override void HandleKey(int keyCode)
		{
			this.inputField.keyPressed(keyCode);
			base.HandleKey(keyCode);
		}
		public override void Update()
		{
			this.inputField.update();
			base.Update();
		}
	}
}
