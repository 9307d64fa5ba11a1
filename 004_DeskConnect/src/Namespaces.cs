// Namespaces that files of this program import but that hold no type of their own here.

namespace DeskConnect.baseform { }
namespace DeskConnect.connectors.google { }
namespace DeskConnect.Forms { }
namespace DeskConnect.InitFormulare { }
namespace DeskConnect.Integration.Google { }
namespace DeskConnect.issues { }
namespace DeskConnect.items.connector.gmail { }
namespace DeskConnect.items.connector.google.calendar { }
namespace DeskConnect.Ressources { }
namespace DeskConnect.security { }
namespace DeskConnect.sync { }
namespace DeskConnect.SyncFormulare.gmail { }
namespace DeskConnect.SyncFormulare.tasks { }
namespace DeskConnect.SyncFormulare.web { }
namespace DeskTimer.Categories { }
namespace DeskTimer.file { }
namespace DeskTimer.net.data { }
namespace DeskTimer.net.exchange.ical { }
namespace DeskTimer.net.exchange.web_service { }
namespace DeskTimer.net.log { }
namespace DeskTimer.net.logging { }
namespace DeskTimer.Settings { }
