#!/bin/sh
# Stand-in for the PDF reader program that prints a file (PDFReaderPath in App.config). Called
# with the printer's name and the file (PDFReaderArguments "[Printer]" "[FileName]"), it "prints"
# by copying the file into a folder named after the printer, under the current directory.
mkdir -p "$1" && cp "$2" "$1/"
