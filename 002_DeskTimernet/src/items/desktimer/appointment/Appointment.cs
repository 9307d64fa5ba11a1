using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DeskTimer.net.items.desktimer.todo;
using DeskTimer.net.helper;

namespace DeskTimer.net.items.desktimer.appointment
{
	/// <summary>
	/// Appointment item of the calendar.
	/// Holds the description, alarm settings and the occurence of the item
	/// with a start date and a timespan between two or more events.
	/// </summary>
	[Serializable]
	public class Appointment
	{
		#region private variables
		#region alarm variables
		/// <summary>
		/// With [Serializable], binary serialization stores these private fields by name. Renaming
		/// or retyping a field affects data saved before.
		/// </summary>
		string _alarmfile;
		string _alarmfileparam;
		string _alarmwavfile;

		bool _alarmmessage = true;
		#endregion

		#region task-variable
		Todo _aufgabe;
		#endregion

		#region description variables
		string _id;
		string _name;
		string _bemerkung;
		string _alias;
		string _ort;
		#endregion

		#region technical variables
		bool _isPrivat;
		bool _HintergrundActive;
		bool _HintergrundChangeOnAlarm = false;
		bool _isTerminzaehlung;
		bool _showInVorschau;
		bool _showInHeute;
		bool _arbeitsfrei;
		bool _erledigt;

		int _terminzaehlungStart;
		#endregion
		string _bildvorlage;
		string _hintergrundbildname;
		/// <summary>
		/// The display style starts at 0 and ResetData sets it back to 0.
		/// </summary>
		int _darstellungsart = 0;
		DateTime _erstelltDatum;
		/// <summary>
		/// MinValue marks an item that has not been changed yet. Create takes it over from the
		/// source.
		/// </summary>
		DateTime _geaendertDatum = DateTime.MinValue;
		DateTime _erledigtDate;

		/// <summary>
		/// The field stays null until Kategorien is read, or until Create copies a non-null list.
		/// </summary>
		List<string> _kategorien = null;
		Occurence _occurence = new Occurence();
		#region mail-variables
		string _emailTo;
		string _emailSubject;
		string _emailText;
		string _emailFile;

		bool _emailEnabled;
		#endregion
		#endregion

		#region constructor

		/// <summary>
		/// creates instance for object Appointment. Calls <code>ResetData</code>
		/// </summary>
		public Appointment()
		{
			// Field initializers run before this body, so _occurence already exists when ResetData
			// resets its Termin.
			ResetData();
		}
		#endregion
		#region public interface

		#region public properties

		#region description

		/// <summary>
		/// Gets or sets the alias of the item.
		/// </summary>
		/// <value>The alias.</value>
		public string Alias
		{
			get { return _alias; }
			set { _alias = value; }
		}
		/// <summary>
		/// Gets or sets the name of the item.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// Gets or sets the id of this item.
		/// </summary>
		/// <value>The id of the item.</value>
		public string Id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// Gets or sets the bemerkung.
		/// </summary>
		/// <value>The bemerkung.</value>
		public string Bemerkung
		{
			get { return this._bemerkung; }
			set { this._bemerkung = value; }
		}
		public string Ort
		{
			get { return this._ort; }
			set { this._ort = value; }
		}
		#endregion

		#region repeat

		/// <summary>
		/// Gets or sets a value indicating whether this item is a private value.
		/// </summary>
		/// <value><c>true</c> if this instance is privat; otherwise, <c>false</c>.</value>
		public bool IsPrivat
		{
			get { return this._isPrivat; }
			set { this._isPrivat = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance has termin zaehlung.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance has a starting number for counting occurences; otherwise, <c>false</c>.
		/// </value>
		public bool HasTerminZaehlung
		{
			get { return this._isTerminzaehlung; }
			set { this._isTerminzaehlung = value; }
		}
		/// <summary>
		/// Gets or sets the termin zaehlung start.
		/// </summary>
		/// <value>The termin zaehlung start.</value>
		public int TerminZaehlungStart
		{
			get { return this._terminzaehlungStart; }
			// Negative values are ignored silently and the previous start value is kept.
			set { if (value >= 0) this._terminzaehlungStart = value; }
		}
		#endregion

		#region changeData

		/// <summary>
		/// Gets or sets the erstellung date value for appointment item in the desktimer
		/// </summary>
		/// <value>The erstellung.</value>
		public DateTime Erstellt
		{
			get { return _erstelltDatum; }
			set { _erstelltDatum = value; }
		}
		/// <summary>
		/// Gets or sets the last change date for appointment item of desktimer
		/// </summary>
		/// <value>The geaendert.</value>
		public DateTime Geaendert
		{
			get { return _geaendertDatum; }
			set { _geaendertDatum = value; }
		}
		#endregion

		#region alarm
		/// <summary>
		/// Gets or sets the alarm file.
		/// The file which will be used for execution when an alarm takes action
		/// </summary>
		/// <value>The alarm file.</value>
		public string AlarmFile
		{
			get { return this._alarmfile; }
			set { this._alarmfile = value; }
		}
		/// <summary>
		/// Gets or sets the alarm wav file.
		/// The wav file which will be used when an alarm for an agenda item takes action.
		/// </summary>
		/// <value>The alarm wav file.</value>
		public string AlarmWavFile
		{
			get { return this._alarmwavfile; }
			set { this._alarmwavfile = value; }
		}
		/// <summary>
		/// Gets or sets the file system alarm parameters.
		/// These parameters are passed to alarm file when an alarm takes action
		/// </summary>
		/// <value>The file system alarm parameters.</value>
		public string AlarmFileParm
		{
			get { return this._alarmfileparam; }
			set { this._alarmfileparam = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance should be shown in vorschau.
		/// </summary>
		/// <value>
		///   <c>true</c> if [show in vorschau]; otherwise, <c>false</c>.
		/// </value>
		public bool ShowInVorschau
		{
			get { return this._showInVorschau; }
			set { this._showInVorschau = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance should be shown in heute.
		/// </summary>
		/// <value>
		///   <c>true</c> if [show in heute]; otherwise, <c>false</c>.
		/// </value>
		public bool ShowInHeute
		{
			get { return this._showInHeute; }
			set { this._showInHeute = value; }
		}
		#endregion

		#region category, task
		/// <summary>
		/// Gets the category list.
		/// </summary>
		/// <value>A list of strings, which represent categories</value>
		public IList<string> Kategorien
		{
			// The list is created on first read, so callers never get null here even when the
			// field is null.
			get { return this._kategorien ?? (this._kategorien = new List<string>()); }
		}
		/// <summary>
		/// Gets the task item of this appointment instance
		/// </summary>
		/// <value>The task which has been defined for an appointment item</value>
		public Todo Aufgabe
		{
			get { return this._aufgabe ?? (this._aufgabe = new Todo()); }
		}
		#endregion

		#region email
		/// <summary>
		/// Gets or sets a value indicating whether email should be sent on alarm.
		/// </summary>
		/// <value>
		///   <c>true</c> if [send email on alarm]; otherwise, <c>false</c>.
		/// </value>
		public bool SendEmailOnAlarm
		{
			get { return this._emailEnabled; }
			set { this._emailEnabled=value; }
		}
		/// <summary>
		/// Gets or sets the email to.
		/// </summary>
		/// <value>The email address where this email should be sent to.</value>
		public string EmailTo
		{
			get { return _emailTo; }
			set { _emailTo = value; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating email should be sent on alarm.
		/// Same as <code>SendEmailOnAlarm</code>
		/// </summary>
		/// <value><c>true</c> if [email aktiv]; otherwise, <c>false</c>.</value>
		public bool EmailAktiv
		{
			// This shares its field with SendEmailOnAlarm, so setting either one changes both.
			get { return this._emailEnabled; }
			set { this._emailEnabled = value; }
		}
		/// <summary>
		/// Gets or sets the email subject.
		/// </summary>
		/// <value>The email subject.</value>
		public string EmailSubject
		{
			get { return _emailSubject; }
			set { _emailSubject = value; }
		}

		/// <summary>
		/// Gets or sets the email text.
		/// </summary>
		/// <value>The email text.</value>
		public string EmailText
		{
			get { return _emailText; }
			set { _emailText = value; }
		}

		/// <summary>
		/// Gets or sets the email file.
		/// attached with this email
		/// </summary>
		/// <value>The file attached with the email when this appointment takes action</value>
		public string EmailFile
		{ 
			get { return _emailFile; }
			set { _emailFile = value; }
		}
		/// <summary>
		/// Gets or sets a value showing a message when alarm takes action.
		/// </summary>
		/// <value>
		///   <c>true</c> if [show alarm message]; otherwise, <c>false</c>.
		/// </value>
		public bool ShowAlarmMessage
		{
			get { return _alarmmessage; }
			set { this._alarmmessage = value; }
		}
		
		#endregion
		#region background
		/// <summary>
		/// Gets or sets a value indicating whether this instance has background picture change on alarm.
		/// if set to <c>true</c> background picture will be changed if alarm takes action.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance should has change background picture on alarm; otherwise, <c>false</c>.
		/// </value>
		public bool HasBackgroundPictureChangeOnAlarm
		{
			get { return this._HintergrundChangeOnAlarm; }
			set { this._HintergrundChangeOnAlarm = value; }
		}
		/// <summary>
		/// Gets or sets the background picture path.
		/// path from the picture displayed as background for this item
		/// </summary>
		/// <value>The background picture path.</value>
		public string BackgroundPicturePath
		{
			get { return this._hintergrundbildname; }
			set { this._hintergrundbildname = value; }
		}
		/// <summary>
		/// Gets or sets the background picture vorlage.
		/// </summary>
		/// <value>The background picture vorlage.</value>
		public string BackgroundPictureVorlage
		{
			get { return this._bildvorlage; }
			set { this._bildvorlage = value; }
		}
		/// <summary>
		/// Gets or sets the background picture darstellungsart.
		/// Style for background picture
		/// </summary>
		/// <value>The background picture darstellungsart.</value>
		public int BackgroundPictureDarstellungsart
		{
			get { return this._darstellungsart; }
			set { this._darstellungsart = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether this item has a background picture.
		/// </summary>
		/// <value><c>true</c> if this instance has a background picture; otherwise, <c>false</c>.</value>
		public bool HasBackgroundPicture
		{
			get { return this._HintergrundActive; }
			set { this._HintergrundActive = value; }
		}
		#endregion

		/// <summary>
		/// Gets the occurence for this instance.
		/// Specifies which type of occurence and which data for repeating occurence is set
		/// </summary>
		/// <value>The occurence of this item</value>
		public Occurence Occurence
		{
			get { return _occurence; }
		}
		#endregion

		#region additional functionality
		/// <summary>
		/// Check wheather this instance has an Aufgabe.
		/// Please note that this function performs only a check if a todo is set for this appointment item.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance has aufgabe; otherwise, <c>false</c>.
		/// </returns>
		public bool HasAufgabe()
		{
			if (this._aufgabe != null) return true;
			return false;
		}
		/// <summary>
		/// Gets or sets a value indicating whether this item should be marked as arbeitsfrei.
		/// </summary>
		/// <value><c>true</c> if this appointment item should be marked as arbeitsfrei; otherwise, <c>false</c>.</value>
		public bool IsArbeitsfrei
		{
			get { return _arbeitsfrei; }
			set { _arbeitsfrei = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance is erledigt.
		/// </summary>
		/// <value><c>true</c> if this instance is erledigt; otherwise, <c>false</c>.</value>
		public bool IsErledigt
		{
			get { return this._erledigt; }
			set { this._erledigt = value; }
		}
		/// <summary>
		/// Gets or sets the erledigt date.
		/// </summary>
		/// <value>The erledigt date.</value>
		public DateTime ErledigtDate
		{
			get { return _erledigtDate; }
			set { _erledigtDate = value; }
		}
		#endregion

		#region count occurences
		/// <summary>
		/// Counts the appointment number.
		/// This method is called to calculate the occurence count for this appointment item.
		/// This takes all occurences into account that have been changed (moved or deleted).
		/// </summary>
		/// <param name="termindatum">The datum for which the occurence number should be calculated</param>
		/// <returns>The number how many times the occurence passed in has been occured</returns>
		public int CountAppointmentNumber(DateTime termindatum)
		{
			// Number is kept as a double so that dividing by Intervall can leave a fraction. The
			// final int cast truncates it, after the move and delete adjustments. Example: daily,
			// Intervall 2, asked date five days after the start, start count 0: 5 / 2 = 2.5, which
			// returns 2. An Intervall of 0 makes the division yield infinity or NaN, and casting
			// that to int has no defined result.
			double number = -1;
			switch (this.Occurence.Type)
			{
				case Occurence.RepeatType.TerminJaehrlich:
					DateTime terminjahr = this.Occurence.Termin.Terminstart;
					number = DateTimeHelper.DateDiff(terminjahr, termindatum, DateTimeHelper.DiffType.Jahre);
					// This adds one year whenever a start on 29 February is asked for on 28
					// February, in any year, leap or not.
					if (terminjahr.Day == 29 && terminjahr.Month == 2 &&
						termindatum.Day == 28 && termindatum.Month == 2)
						number++;//special case

					number /= this.Occurence.Intervall;
					number += this.TerminZaehlungStart;
					break;
				// For a date list the result is the 1-based position of the first entry on the
				// same calendar day, plus TerminZaehlungStart. It returns -1 if no entry matches.
				// Moved and deleted dates are not applied to this type.
				case Occurence.RepeatType.TerminEinmaligListe:
					int i_tmp = 1;
					foreach (AppointmentDate apdate in this.Occurence.TerminListe)
					{
						if (termindatum.Date.Equals(apdate.Terminstart.Date))
							return this.TerminZaehlungStart + i_tmp;
						i_tmp++;
					}
					return -1;
				case Occurence.RepeatType.TerminMonatlich:
					DateTime terminmonat = this.Occurence.Termin.Terminstart;
					number = DateTimeHelper.DateDiff(terminmonat,
						termindatum,
						DateTimeHelper.DiffType.Monate);
					number /= (this.Occurence.Intervall);
					
					number += this.TerminZaehlungStart;

					break;
				case Occurence.RepeatType.TerminWoechentlich:
					// This counts how many weekdays are selected in the Wochentage flags, which is
					// the number of occurrences in one full repeat week.
					int i_wt = 0;
					if ((this.Occurence.Wochentage & Occurence.Weekday.Montag) != 0) { i_wt++; }
					if ((this.Occurence.Wochentage & Occurence.Weekday.Dienstag) != 0) { i_wt++; }
					if ((this.Occurence.Wochentage & Occurence.Weekday.Mittwoch) != 0) { i_wt++; }
					if ((this.Occurence.Wochentage & Occurence.Weekday.Donnerstag) != 0) { i_wt++; }
					if ((this.Occurence.Wochentage & Occurence.Weekday.Freitag) != 0) { i_wt++; }
					if ((this.Occurence.Wochentage & Occurence.Weekday.Samstag) != 0) { i_wt++; }
					if ((this.Occurence.Wochentage & Occurence.Weekday.Sonntag) != 0) { i_wt++; }

					DateTime termindatum_temp;
					termindatum_temp = this.Occurence.Termin.Terminstart;
					// Whole weeks times selected weekdays, divided by Intervall. Example: one
					// week, Intervall 1, Monday and Wednesday selected gives 2 before the
					// remaining days are walked.
					int num = (int)DateTimeHelper.DateDiff(termindatum_temp,
														   termindatum,
														   DateTimeHelper.DiffType.Wochen);
					number = num;
					number /= this.Occurence.Intervall;
					number *= i_wt;

					// This walks the days from the end of the whole weeks up to, but not
					// including, the asked date, and adds one for each selected weekday. These
					// remaining days are not divided by Intervall.
					termindatum_temp = termindatum_temp.AddDays(num * 7);
					long diff44 = DateTimeHelper.DateDiff(termindatum_temp,
														  termindatum,
														  DateTimeHelper.DiffType.Tage);
					for (int i = 0; i < diff44; i++)
					{
						if (Occurence.IsDayOfWeek(termindatum_temp.DayOfWeek,
												  this.Occurence.Wochentage))
						{
							number++;
						}
						termindatum_temp = termindatum_temp.AddDays(1);
					}

					number += this.TerminZaehlungStart;
					break;
				case Occurence.RepeatType.TerminTaeglich:
					DateTime termintag = this.Occurence.Termin.Terminstart;
					number = DateTimeHelper.DateDiff(termintag,
													 termindatum,
													 DateTimeHelper.DiffType.Tage);
					number /= this.Occurence.Intervall;
					number += this.TerminZaehlungStart;
					break;
				case Occurence.RepeatType.TerminMonatlichSpecial:
					// The special monthly type counts from the first occurrence found from the
					// start date, not from the start date itself.
					DateTime termintagspec = this.Occurence.FindNextOccurence(this.Occurence.Termin.Terminstart);
					number = DateTimeHelper.DateDiff(termintagspec,
													 termindatum,
													 DateTimeHelper.DiffType.MonateIntervall);

					number /= this.Occurence.Intervall;
					number += this.TerminZaehlungStart;
					break;
				// A single appointment leaves number at -1. TerminZaehlungStart is not added and
				// no adjustments follow, so the method returns -1.
				case Occurence.RepeatType.TerminEinmalig:
					break;
			}
			// TerminZaehlungStart is added above whether or not HasTerminZaehlung is set. Callers
			// have to check that flag themselves.
			if (this.Occurence.Type != Occurence.RepeatType.TerminEinmalig &&
				this.Occurence.Type != Occurence.RepeatType.TerminEinmaligListe)
			{
				if (this.Occurence.TermineMoved != null)
				{
					foreach (AppointmentDate move in this.Occurence.TermineMoved)
					{
						// Originally on or after the asked day but moved before it adds one.
						// Originally before it but moved onto or after it subtracts one. Moves
						// that stay on the same side change nothing.
						if (move.Originaldate.Date >= termindatum.Date)
						{
							if (!(move.Terminstart.Date >= termindatum.Date))
								number++;
							continue;
						}
						if (move.Terminstart.Date >= termindatum.Date)
							number--;
					}
				}
				if (this.Occurence.TermineDeleted != null)
				{
					foreach (DateTime delete in this.Occurence.TermineDeleted)
					{
						// Each deleted date strictly before the asked day lowers the count by one.
						// A deletion on the asked day itself is not subtracted.
						if (!(delete.Date >= termindatum.Date))
							number--;
					}
				}
			}
			return (int)number;
		}
		#endregion

		#endregion
		#region internal data methods

		/// <summary>
		/// Create with the specified source.
		/// Copies values from source into new object data holder.
		/// </summary>
		/// <param name="source">The source.</param>
		public void Create(Appointment source)
		{
			// Every field is taken over, including Id, so the copy carries the same id as the
			// source. A null source throws a NullReferenceException on the first access.
			_name = source._name;

			_alarmfile = source._alarmfile;
			_alarmfileparam = source._alarmfileparam;
			_alarmmessage = source._alarmmessage;
			_alarmwavfile = source._alarmwavfile;
			_alias = source._alias;
			_arbeitsfrei = source._arbeitsfrei;
			// The task is assigned the same way as the value fields, with no separate copy step
			// like the one for categories or occurrence.
			_aufgabe = source._aufgabe;
			_emailEnabled = source._emailEnabled;
			_bemerkung = source._bemerkung;
			_HintergrundActive = source._HintergrundActive;
			_bildvorlage = source._bildvorlage;
			_isPrivat = source._isPrivat;
			_showInHeute = source._showInHeute;
			_showInVorschau = source._showInVorschau;
			_isTerminzaehlung = source._isTerminzaehlung;
			_HintergrundChangeOnAlarm = source._HintergrundChangeOnAlarm;
			_darstellungsart = source._darstellungsart;
			_emailFile = source._emailFile;
			_emailSubject = source._emailSubject;
			_emailText = source._emailText;
			_emailTo = source._emailTo;
			_erledigt = source._erledigt;
			_erledigtDate = source._erledigtDate;
			_erstelltDatum = source._erstelltDatum;
			_geaendertDatum = source._geaendertDatum;
			_hintergrundbildname = source._hintergrundbildname;
			_id = source._id;
			// Categories get their own list so changes to the copy do not reach the source. A null
			// list stays null.
			_kategorien = source._kategorien == null ? null : new List<string>(source._kategorien);
			// The occurrence is rebuilt through Occurence.Create instead of taking over the source
			// instance.
			_occurence = new Occurence();
			_occurence.Create(source._occurence);
			_ort = source._ort;
			_terminzaehlungStart =source._terminzaehlungStart;
		}

		/// <summary>
		/// Resets the data.
		/// All variables are set to default value
		/// </summary>
		public void ResetData()
		{
			// Id, name, alias, categories, creation and change dates, private flag, counting
			// settings and occurrence type and lists are left untouched. Only Termin inside the
			// occurrence is reset.
			_aufgabe = null;
			_emailEnabled = false;
			_emailTo = "";
			_emailText = "";
			_emailSubject = "";
			_arbeitsfrei = false;
			_alarmmessage = true;
			_bemerkung = "";
			_ort = "";
			_occurence.Termin.ResetData();
			_alarmwavfile = "";
			_alarmfile = "";
			_alarmfileparam = "";
			_HintergrundActive = false;
			_darstellungsart = 0;
			_bildvorlage = "";
			_hintergrundbildname = "";
			_HintergrundChangeOnAlarm = false;
			// After a reset the item shows in both today and preview views by default, and the
			// alarm message is on.
			_showInHeute = true;
			_showInVorschau = true;
			_erledigt = false;
		}

		#endregion
	}
}
