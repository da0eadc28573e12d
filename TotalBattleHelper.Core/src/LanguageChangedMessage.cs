/*
 * A messenger message carrying a culture name, which MyResxTextProvider switches its culture to.
 */
using MvvmCross.Plugin.Messenger;
using System;

namespace TotalBattleHelper.Core
{
    public class LanguageChangedMessage : MvxMessage
    {
        public String LangId { get; set; }
	    public LanguageChangedMessage(object sender, String langId) : base(sender)
	    {
            LangId = langId;
	    }
    }
}
