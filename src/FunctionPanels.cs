/*
 * Groups function names into named panels. A FunctionPanels set keeps one panel named "Main" apart
 * from the others. Only the other panels are counted by Count and reached through the indexer, in
 * the order they were added.
 */
namespace YaRPNCalc
{
	using System.Collections;

	/// <summary>
	/// Summary description for FunctionPanel.
	/// </summary>
	public class FunctionPanel
	{
		private string _name;
		private ArrayList _functions = new ArrayList();

		public FunctionPanel(string name)
		{
			_name = name;
		}
		
		public string Name
		{
			get
			{
			    return _name;
			}
		}
		
		public void addFunction(string functionName)
		{
			_functions.Add(functionName);
		}
		
		public ArrayList Functions
		{
			get
			{
				return _functions;
			}
		}
	}

	public class FunctionPanels
	{
		private FunctionPanel _mainFunctionPanel;
		private string _name;
		private ArrayList _functionPanels = new ArrayList();

		public FunctionPanels(string name)
		{
			_name = name;
		}
		
		public FunctionPanel addFunctionPanel(string name)
		{
			// A panel named "Main" is stored only in _mainFunctionPanel, and adding a second one
			// replaces the first.
			if ("Main" == name)
			{
				_mainFunctionPanel = new FunctionPanel("Main");
				return _mainFunctionPanel;
			}
			FunctionPanel functionPanel = new FunctionPanel(name);			
			_functionPanels.Add(functionPanel);
			return functionPanel;
		}

		public FunctionPanel this[int index]
		{
			get
			{
				// Index through the non-Main panels only; an index at or beyond Count makes the
				// ArrayList throw.
				return (FunctionPanel)_functionPanels[index];
			}
		}
		
		public FunctionPanel MainFunctionPanel
		{
			get
			{
				return _mainFunctionPanel;
			}
		}
		
		public int Count
		{
			get
			{
				return _functionPanels.Count;
			}
		}
		
		public string Name
		{
			get
			{
				return _name;
			}
		}
	}
}
