/*
 * Defines an empty 300 by 300 form whose component container is created at construction and
 * released when the form is disposed with disposing true.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace HostSonar
{
	public class DummyForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		public DummyForm()
		{
			try{
            
				InitializeComponent();
			}
			catch{
				// If initialization throws, the form is disposed before the exception is rethrown.
				base.Dispose(true);
				throw;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				try
				{
					ReleaseComponents();
				}
				finally
				{
					base.Dispose( disposing );
				}
			}
			else
				base.Dispose( disposing );
		}
		private void ReleaseComponents(){
			if(components != null)
			{
				components.Dispose();
			}
		}
		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container() ;
            this.Size = new System.Drawing.Size(300, 300);
			this.Text = "DummyForm";
            this.Padding = new System.Windows.Forms.Padding(0);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
