/*
 * Base for a platform contacts service whose DisplayContacts a subclass must supply, while the
 * static AddContactAPI hands a picked contact back to the page. It builds a JavaScript call from
 * JSCallback and passes it to the main page's web view to evaluate, and any error is sent to
 * IExceptionHandler.
 */
using System;

namespace SOP.Interfaces
{
    public abstract class IContactsService
    {
        public static string JSCallback;
        public abstract void DisplayContacts();
        public abstract void PlayBackground(string url);
        public static void AddContactAPI(string name, string email, string phone)
        {
            try
            {
                if (string.IsNullOrEmpty(email))
                {
                    email = string.Empty;
                }
                if (string.IsNullOrEmpty(JSCallback))
                {
                    JSCallback = "SelectContactCallback";
                }
                // Produces a call such as SelectContactCallback('name','mail'); and the encoding
                // escapes quotes so each value stays inside its string literal.
                string url = JSCallback + "('" + System.Web.HttpUtility.JavaScriptStringEncode(name) + "','" + System.Web.HttpUtility.JavaScriptStringEncode(email) + "');";
                sop.App._mainpage.InvokeJavaScriptFunction(url);
            }
            catch (Exception e)
            {
                IExceptionHandler.RecordException(sop.App._deviceId, e);
            }
        }
    }
} 
