/*
 * Gathers fixed display strings as plain literals in English and Spanish, which bypass the
 * LanguageManager table and do not change with the selected language.
 */
using UnityEngine;

public class Msg
{
	public static string GOAL = "Goooooooooal!!";
	public static string END_MATCH = "END MATCH!";
	public static string CONTINUE = "Continuing!";
	public static string INF_KEV_RLD = "Quiero dar las gracias a Marta Ibáñez, contigo empezó todo. Ueah!";
	public static string INF_WAI_MSG_DEF = "Espera por favor.";
	public static string INF_ERR_MSG_DEF = "Ha ocurrido un error, inténtalo de nuevo más tarde.";
	public static string INF_REC_MSG_DEF = "Has superado tu propio record. Compártelo con tus amigos!";
	public static string INF_VID_MSG_DEF = "Se te acabaron las vidas. Mira el siguiente vídeo para recuperarlas:";
	public static string INF_VID_MSG_RET = "Algo ha ocurrido. Espera unos segundos y vuelvélo a intentar:";
	public static string INF_DIF_DEF = "Empecemos con algo fácil... para el crono entre las milésimas 90 y 10 para marcar gol.";
	/// <summary>
	/// The three entries describe a stopping window that narrows from 90–10 to 95–05 to 98–02.
	/// </summary>
	public static string[] INF_DIF_MSG = new string[] {"Empecemos DE NUEVO... para el crono entre las milésimas 90 y 10 para marcar gol.",
		"Te he subestimado! Subamos el nivel. Para el crono entre 95 y 05 para marcar gol.",
		"Ahora vas a flipar listillo. Para el crono entre 98 y 02 para marcar gol."};
}
