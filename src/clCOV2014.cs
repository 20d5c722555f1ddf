using BeterSysDataLayer;
using ZendatixUtil;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace BeterSysUtil
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/types")]
	public class Verzekering
	{

		private VerzekeringresultaatType resultaatField;

		private short uZOVIField;

		private string verzekerdenummerField;

		private System.Nullable<SoortVerzekering> soortVerzekeringField;

		private bool soortVerzekeringFieldSpecified;

		private string pakketcodeField;

		private string pakketnaamField;

		private string labelcodeField;

		private string labelnaamField;

		private System.Nullable<System.DateTime> ingangsdatumField;

		private bool ingangsdatumFieldSpecified;

		private System.Nullable<System.DateTime> einddatumField;

		private bool einddatumFieldSpecified;

		public VerzekeringresultaatType Resultaat
		{
			get
			{
				return this.resultaatField;
			}
			set
			{
				this.resultaatField = value;
			}
		}

		public short UZOVI
		{
			get
			{
				return this.uZOVIField;
			}
			set
			{
				this.uZOVIField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string Verzekerdenummer
		{
			get
			{
				return this.verzekerdenummerField;
			}
			set
			{
				this.verzekerdenummerField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public System.Nullable<SoortVerzekering> SoortVerzekering
		{
			get
			{
				return this.soortVerzekeringField;
			}
			set
			{
				this.soortVerzekeringField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool SoortVerzekeringSpecified
		{
			get
			{
				return this.soortVerzekeringFieldSpecified;
			}
			set
			{
				this.soortVerzekeringFieldSpecified = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string Pakketcode
		{
			get
			{
				return this.pakketcodeField;
			}
			set
			{
				this.pakketcodeField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string Pakketnaam
		{
			get
			{
				return this.pakketnaamField;
			}
			set
			{
				this.pakketnaamField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string Labelcode
		{
			get
			{
				return this.labelcodeField;
			}
			set
			{
				this.labelcodeField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string Labelnaam
		{
			get
			{
				return this.labelnaamField;
			}
			set
			{
				this.labelnaamField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
		public System.Nullable<System.DateTime> Ingangsdatum
		{
			get
			{
				return this.ingangsdatumField;
			}
			set
			{
				this.ingangsdatumField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IngangsdatumSpecified
		{
			get
			{
				return this.ingangsdatumFieldSpecified;
			}
			set
			{
				this.ingangsdatumFieldSpecified = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
		public System.Nullable<System.DateTime> Einddatum
		{
			get
			{
				return this.einddatumField;
			}
			set
			{
				this.einddatumField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool EinddatumSpecified
		{
			get
			{
				return this.einddatumFieldSpecified;
			}
			set
			{
				this.einddatumFieldSpecified = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/types")]
	public class Zoekresultaat
	{

		private short volgnummerField;

		private ZoekresultaatType resultaatField;

		private string referentieZorgaanbiederField;
		
		private Verzekerde verzekerdeField;
		
		public short Volgnummer
		{
			get
			{
				return this.volgnummerField;
			}
			set
			{
				this.volgnummerField = value;
			}
		}
		
		public ZoekresultaatType Resultaat
		{
			get
			{
				return this.resultaatField;
			}
			set
			{
				this.resultaatField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string ReferentieZorgaanbieder
		{
			get
			{
				return this.referentieZorgaanbiederField;
			}
			set
			{
				this.referentieZorgaanbiederField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public Verzekerde Verzekerde
		{
			get
			{
				return this.verzekerdeField;
			}
			set
			{
				this.verzekerdeField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/messages")]
	public class ControleerResponseType
	{

		private RetourberichtresultaatType resultaatField;

		private Zoekresultaat[] zoekresultatenField;
		
		public RetourberichtresultaatType Resultaat
		{
			get
			{
				return this.resultaatField;
			}
			set
			{
				this.resultaatField = value;
			}
		}
		
		[System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/types", IsNullable=false)]
		public Zoekresultaat[] Zoekresultaten
		{
			get
			{
				return this.zoekresultatenField;
			}
			set
			{
				this.zoekresultatenField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/types")]
	public class Zoekopdracht
	{
		private short volgnummerField;

		private System.DateTime geboortedatumField;

		private System.DateTime peildatumField;

		private System.Nullable<int> bsnField;

		private bool bsnFieldSpecified;

		private string verzekerdenummerField;

		private string postcodeField;

		private string referentieZorgaanbiederField;

		private System.Nullable<int> huisnummerField;

		private bool huisnummerFieldSpecified;

		private string huisnummertoevoegingField;
		
		public short Volgnummer
		{
			get
			{
				return this.volgnummerField;
			}
			set
			{
				this.volgnummerField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="date")]
		public System.DateTime Geboortedatum
		{
			get
			{
				return this.geboortedatumField;
			}
			set
			{
				this.geboortedatumField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="date")]
		public System.DateTime Peildatum
		{
			get
			{
				return this.peildatumField;
			}
			set
			{
				this.peildatumField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public System.Nullable<int> Bsn
		{
			get
			{
				return this.bsnField;
			}
			set
			{
				this.bsnField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool BsnSpecified
		{
			get
			{
				return this.bsnFieldSpecified;
			}
			set
			{
				this.bsnFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string Verzekerdenummer
		{
			get
			{
				return this.verzekerdenummerField;
			}
			set
			{
				this.verzekerdenummerField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string Postcode
		{
			get
			{
				return this.postcodeField;
			}
			set
			{
				this.postcodeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string ReferentieZorgaanbieder
		{
			get
			{
				return this.referentieZorgaanbiederField;
			}
			set
			{
				this.referentieZorgaanbiederField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public System.Nullable<int> Huisnummer
		{
			get
			{
				return this.huisnummerField;
			}
			set
			{
				this.huisnummerField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool HuisnummerSpecified
		{
			get
			{
				return this.huisnummerFieldSpecified;
			}
			set
			{
				this.huisnummerFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string Huisnummertoevoeging
		{
			get
			{
				return this.huisnummertoevoegingField;
			}
			set
			{
				this.huisnummertoevoegingField = value;
			}
		}
	}
	public static class COVBatch
	{
		public async static System.Threading.Tasks.Task COVBatchControle(DataTable dtPatientRequests, string Process)							// Tabel met patienten waarvoor een BSN-controle moet worden uitgevoerd
		{
			DataTable dtPatient;
			List<string> Foutmeldingen = new List<string>();
			int NumberOfRequests = 0;
			int I = 0;

			while(I<dtPatientRequests.Rows.Count)
			{
				dtPatient =  DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "Patient where PatientNummer = " + Convert.ToInt32(dtPatientRequests.Rows[I]["PatientNummer"]));
				if(Formulieren.TestBSN(dtPatient.Rows[0]["PatientSofi"].ToString()))
				{
					if(dtPatient.Rows[0]["PatZKVDatumControle"] == null || dtPatient.Rows[0]["PatZKVDatumControle"] == DBNull.Value || Convert.ToDateTime(dtPatient.Rows[0]["PatZKVDatumControle"]).AddDays(7.0) < DateTime.Today)
					{
						string TestPeilDatum = DateTime.Now.ToShortDateString();
						try
						{
							if(dtPatientRequests.Rows[I]["PeilDatum"] != DBNull.Value)
								TestPeilDatum = dtPatientRequests.Rows[I]["PeilDatum"].ToString();
						}
						catch{}

						//Als de peildatum langer dan 2 jaar in het verleden ligt, rekenen we op een melding vanuit VECOZO.
						if(DateTime.Today.AddDays(-730) > Convert.ToDateTime(TestPeilDatum))
						{
							TestPeilDatum = DateTime.Today.AddDays(-730).ToShortDateString();					// 2 jaren eerder dan vandaag.
						}

						VZ801 NVC = new VZ801();
						NVC.vz801BSN = Convert.ToInt32(dtPatient.Rows[0]["PatientSofi"]);
						NVC.vz801GeboorteDatum = Convert.ToDateTime(dtPatient.Rows[0]["PatientGeboorteDatum"]);
						NVC.vz801PeilDatum = Convert.ToDateTime(TestPeilDatum);
						NVC.vz801PatientNummer = Convert.ToInt32(dtPatientRequests.Rows[I]["PatientNummer"]);
						NVC.ShowMessageboxes = false;

						if(!await NVC.Verstuur())
						{
							Foutmeldingen.Add(NVC.vz801Foutmeldingen[0]);
							break;
						}
						else
						{
							// Voeg eventuele foutmeldingen aan de lijst toe die van de NVC-control zijn teruggekomen.
							for(int J=0; J<NVC.vz801Foutmeldingen.Count; J++)
							{
								Foutmeldingen.Add(NVC.vz801Foutmeldingen[J]);
							}
						}
						NumberOfRequests++;
					}
				}
				I++;
			}

			if(Foutmeldingen.Count > 0)
			{
				string strMeldinginhoud = "bij het uitvoeren van automatische COV zijn de volgende foutmeldingen geconstateerd:\r\n";
				for(int J=0; J<Foutmeldingen.Count; J++)
				{
					strMeldinginhoud = strMeldinginhoud + Foutmeldingen[J] + "\r\n";
				}
				strMeldinginhoud += "\r\nHoogachtend,\r\nBeterSys";
				strMeldinginhoud += "\r\nProces: BeterSysUtil.clCOV2014.COVBatchControle";

				ZendatixUtil.EMailObject EMO = new ZendatixUtil.EMailObject();

				EMO.pubAfzender = ZendatixUtil.Program.pubAfzenderApplicatieEmails;
				if(Program.dtVestiging.Rows[0]["EmailCOV"].ToString() != "")
				{
					EMO.pubGeadresseerde = Program.dtVestiging.Rows[0]["EmailCOV"].ToString();
					EMO.CC = "helpdesk@softwarehouse.example";
                }
                else
                {
					EMO.pubGeadresseerde="helpdesk@softwarehouse.example";
                }
                
                EMO.pubOnderwerp="BeterSys, verslag automatische COV " + Process + ", vestiging: " + Program.Vestiging.ToString();
                EMO.pubInhoud=strMeldinginhoud;

				EMO.m_DirectTransmit = true;
                await EMO.Verstuur();
			}
		}
	}
}
