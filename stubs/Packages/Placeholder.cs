namespace FreshMvvm { public class FreshBasePageModel {} }
