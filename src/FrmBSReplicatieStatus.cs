/*
 * Provides a window with a menu strip. The Server and Skip entries pass a connection string to
 * ReplicatieStatus or to Skip, and each of those shows a message box. Leaseweb entries pass
 * Program.ConnectString, and Hetzner entries pass DataTabellen.ConnectString(100). Afsluiten
 * closes the window.
 */
using System;
using System.Windows.Forms;
using ScriptaUtil;

namespace BeterSysUtil
{
	public class FrmBSReplicatieStatus : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private ScriptaTextBox tbReplicatie;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem afsluitenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem serverToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem leasewebToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem hetznerToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem skipToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem leasewebToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem hetznerToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem skipHetznerToolStripMenuItem;

		public FrmBSReplicatieStatus()
		{
			this.InitializeComponent();
		}

		// klik op Leaseweb --> Replicatie
		private void knLeaseweb_Click(object sender, EventArgs e)
		{
			ReplicatieStatus(Program.ConnectString);
		}
		/// <summary>
		/// Shows a fixed message box; the second argument false is passed through to
		/// ScriptaMessageBoxNew.Show.
		/// </summary>
		private void ReplicatieStatus(string ConnectString)
		{
			ScriptaMessageBoxNew.Show("Replicatiestatus buiten gebruik", false);
		}

		private void afsluitenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		private void leasewebToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ReplicatieStatus(Program.ConnectString);
		}

		/// <summary>
		/// Hetzner entries use the connection string returned by DataTabellen.ConnectString(100),
		/// not the program's default one.
		/// </summary>
		private void hetznerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ReplicatieStatus(DataTabellen.ConnectString(100));
		}
		/// <summary>
		/// Shows the same fixed message whichever connection string a menu entry passes.
		/// </summary>
		private void Skip(string ConnectString)
		{
			ScriptaMessageBoxNew.Show("Deze functionaliteit is ongedaan gemaakt");
		}
		private void leasewebToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			Skip(Program.ConnectString);
		}
		private void hetznerToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			Skip(DataTabellen.ConnectString(100));
		}
		/// <summary>
		/// The top-level "Skip &amp;Hetzner" item behaves like Skip &gt; Hetzner. The ampersand in
		/// its text makes H its access key.
		/// </summary>
		private void skipHetznerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Skip(DataTabellen.ConnectString(100));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tbReplicatie = new ScriptaUtil.ScriptaTextBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.afsluitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.serverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.leasewebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.hetznerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.skipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.leasewebToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.hetznerToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.skipHetznerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbReplicatie
			// 
			this.tbReplicatie.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tbReplicatie.ScriptaTextDUT = null;
			this.tbReplicatie.ScriptaTextENG = null;
			this.tbReplicatie.ScriptaDbType = null;
			this.tbReplicatie.Location = new System.Drawing.Point(12, 67);
			this.tbReplicatie.Multiline = true;
			this.tbReplicatie.Name = "tbReplicatie";
			this.tbReplicatie.ScriptaHelpNummer = 0;
			this.tbReplicatie.Size = new System.Drawing.Size(811, 345);
			this.tbReplicatie.TabIndex = 0;
			// 
			// menuStrip1
			// 
			this.menuStrip1.AllowMerge = false;
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.afsluitenToolStripMenuItem,
			this.serverToolStripMenuItem,
			this.skipToolStripMenuItem,
			this.skipHetznerToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(846, 24);
			this.menuStrip1.TabIndex = 2;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// afsluitenToolStripMenuItem
			// 
			this.afsluitenToolStripMenuItem.Name = "afsluitenToolStripMenuItem";
			this.afsluitenToolStripMenuItem.Size = new System.Drawing.Size(66, 20);
			this.afsluitenToolStripMenuItem.Text = "Afsluiten";
			this.afsluitenToolStripMenuItem.Click += new System.EventHandler(this.afsluitenToolStripMenuItem_Click);
			// 
			// serverToolStripMenuItem
			// 
			this.serverToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.leasewebToolStripMenuItem,
			this.hetznerToolStripMenuItem});
			this.serverToolStripMenuItem.Name = "serverToolStripMenuItem";
			this.serverToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
			this.serverToolStripMenuItem.Text = "Server";
			// 
			// leasewebToolStripMenuItem
			// 
			this.leasewebToolStripMenuItem.Name = "leasewebToolStripMenuItem";
			this.leasewebToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
			this.leasewebToolStripMenuItem.Text = "Leaseweb";
			this.leasewebToolStripMenuItem.Click += new System.EventHandler(this.leasewebToolStripMenuItem_Click);
			// 
			// hetznerToolStripMenuItem
			// 
			this.hetznerToolStripMenuItem.Name = "hetznerToolStripMenuItem";
			this.hetznerToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
			this.hetznerToolStripMenuItem.Text = "Hetzner";
			this.hetznerToolStripMenuItem.Click += new System.EventHandler(this.hetznerToolStripMenuItem_Click);
			// 
			// skipToolStripMenuItem
			// 
			this.skipToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.leasewebToolStripMenuItem1,
			this.hetznerToolStripMenuItem1});
			this.skipToolStripMenuItem.Name = "skipToolStripMenuItem";
			this.skipToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
			this.skipToolStripMenuItem.Text = "Skip";
			// 
			// leasewebToolStripMenuItem1
			// 
			this.leasewebToolStripMenuItem1.Name = "leasewebToolStripMenuItem1";
			this.leasewebToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
			this.leasewebToolStripMenuItem1.Text = "Leaseweb";
			this.leasewebToolStripMenuItem1.Click += new System.EventHandler(this.leasewebToolStripMenuItem1_Click);
			// 
			// hetznerToolStripMenuItem1
			// 
			this.hetznerToolStripMenuItem1.Name = "hetznerToolStripMenuItem1";
			this.hetznerToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
			this.hetznerToolStripMenuItem1.Text = "Hetzner";
			this.hetznerToolStripMenuItem1.Click += new System.EventHandler(this.hetznerToolStripMenuItem1_Click);
			// 
			// skipHetznerToolStripMenuItem
			// 
			this.skipHetznerToolStripMenuItem.Name = "skipHetznerToolStripMenuItem";
			this.skipHetznerToolStripMenuItem.Size = new System.Drawing.Size(85, 20);
			this.skipHetznerToolStripMenuItem.Text = "Skip &Hetzner";
			this.skipHetznerToolStripMenuItem.Click += new System.EventHandler(this.skipHetznerToolStripMenuItem_Click);
			// 
			// FrmBSReplicatieStatus
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(846, 437);
			this.Controls.Add(this.tbReplicatie);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "FrmBSReplicatieStatus";
			this.Text = "FrmBSReplicatieStatus";
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
