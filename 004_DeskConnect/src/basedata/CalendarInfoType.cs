namespace DeskConnect.basedata
{
	/// <summary>
	/// Der Typ eines Calendareintrages TODO|APPOINTMENT
	/// </summary>
	public enum CalendarInfoType
	{
		/// <summary>
		/// eine To-Do
		/// </summary>
		TODO,
		/// <summary>
		/// ein Termin
		/// </summary>
		APPOINTMENT
	}
}
