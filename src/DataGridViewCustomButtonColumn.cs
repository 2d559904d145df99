/*
 * Draws a grid button column whose cells can be shown enabled or greyed out, with the caption in a
 * 12-point font. The column only installs the custom cell as its template, so each row's cell is a
 * clone of it with its own Enabled flag. On each paint the cell narrows the button to the middle
 * of the cell and fills the background and border itself. It then either draws a disabled button
 * with grey text, or lets the base class draw a blank button and writes the caption over it.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing ;




namespace Data_Acquisition
{
   public class DataGridViewCustomButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewCustomButtonColumn() {
             // Setting the template makes every cell the grid creates for this column a
             // DataGridViewCustomButtonCell.
             CellTemplate = new DataGridViewCustomButtonCell();
       }
    }
   public class DataGridViewCustomButtonCell : DataGridViewButtonCell
   {

       /// <summary>
       /// Read in Paint to choose between the greyed and the normal drawing path.
       /// </summary>
       private bool enabledValue;
       /// <summary>
       /// A non-empty value replaces the cell value as caption, but only in the enabled path.
       /// </summary>
       private string buttonText;
       public string ButtonText {
           get {
               return this.buttonText;
           }
           set {
               this.buttonText = value;
           }
       }
       public bool Enabled
       {
           get
           {
               return this.enabledValue ;
           }
           set
           {
               this.enabledValue = value ;
           }
       }
       public override object Clone()
       {
           // The grid clones the template for new rows; copying Enabled here carries the state
           // into the copy.
           DataGridViewCustomButtonCell c = (DataGridViewCustomButtonCell)base.Clone();
           c.Enabled  = this.Enabled ;
           return c;
       }
       public DataGridViewCustomButtonCell()
               : base()
           {
               // Cells start enabled with no caption; until one is set, the cell value is shown.
               this.enabledValue = true;
               this.buttonText = "";
        }
       protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
       {
           // Created on every paint at 12 points in the grid's font family, and disposed at the
           // end of the method.
           Font newFont= new Font (this.DataGridView .Font.FontFamily  , 12);

           Rectangle buttonBounds = cellBounds;
           Rectangle borderWidths = this.BorderWidths(advancedBorderStyle);

           buttonBounds.Height -= borderWidths.Height;
           buttonBounds.Width -= borderWidths.Width;
           // Example: a 120-wide cell with 1-pixel left and right borders gives width 119, X
           // shifted by 1 + 119/6 = 20, then width 2*119/3 = 79, so the button covers about the
           // middle two thirds.
           buttonBounds.X += borderWidths.X + buttonBounds.Width /6;
           buttonBounds.Y += borderWidths.Y;
           buttonBounds.Width = (2*buttonBounds.Width) /3;

           if (!this.enabledValue)
           {

               if ((paintParts & DataGridViewPaintParts.Background) ==
                    DataGridViewPaintParts.Background)
               {
                   SolidBrush cellBackground =
                   new SolidBrush(cellStyle.BackColor);
                   graphics.FillRectangle(cellBackground, cellBounds);
                   cellBackground.Dispose();
               }

               if ((paintParts & DataGridViewPaintParts.Border) ==
                    DataGridViewPaintParts.Border)
               {
                   this.PaintBorder(graphics, clipBounds, cellBounds, cellStyle,
                       advancedBorderStyle);
               }
               if (this.enabledValue)
               {
                   ButtonRenderer.DrawButton(graphics, buttonBounds, PushButtonState.Normal );
               }
               else
               {
                   // Drawn here through ButtonRenderer because the disabled path never calls the
                   // base paint.
                   ButtonRenderer.DrawButton(graphics, buttonBounds, PushButtonState.Disabled);
               }
               

               //If the cell value is not an empty string,
               //Draw the button cell text.
               //Empty string indicates null
               if (formattedValue is String && (string)formattedValue != "")
               {
                   TextRenderer.DrawText(graphics, (string)formattedValue, newFont, buttonBounds, SystemColors.GrayText);

               }
               

           }
           else
           {
               if ((paintParts & DataGridViewPaintParts.Background) ==
                    DataGridViewPaintParts.Background)
               {
                   SolidBrush cellBackground =
                   new SolidBrush(cellStyle.BackColor);
                   graphics.FillRectangle(cellBackground, cellBounds);
                   cellBackground.Dispose();
               }

               if ((paintParts & DataGridViewPaintParts.Border) ==
                    DataGridViewPaintParts.Border)
               {
                   this.PaintBorder(graphics, clipBounds, cellBounds, cellStyle,
                       advancedBorderStyle);
               }

               // Caption is ButtonText when set, else the painted row's formatted value.
               if (this.buttonText != "" || !(formattedValue is String))
               formattedValue = this.buttonText;

               // The base draws the button in the narrowed bounds with an empty caption, so its
               // own text cannot overlap the 12-point text drawn next.
               base.Paint(graphics, clipBounds, buttonBounds, rowIndex, elementState, value,
                "", errorText, cellStyle, advancedBorderStyle, paintParts);

               TextRenderer.DrawText(graphics, (string)formattedValue, newFont, buttonBounds, SystemColors.MenuText);
           }
           newFont.Dispose();
       }
   }
  
}
